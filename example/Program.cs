/*
 * Reads the command-line switches into a product manager and publishes it. It creates the engine
 * so the component model can find both, then drives the component facade in order: initialize,
 * open an optional project, BeforeRun, run, AfterRun, Shutdown. With a GUI, a borderless splash is
 * shown during loading. The facade's form takes its bounds and state from the stored frame
 * options, saves them back when it closes, and holds tool master only while the message loop runs.
 * Without a GUI, the facade takes tool master and runs headless. The product manager's exit code
 * becomes the process exit code.
 */
using System;
using System.IO;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Components;
using JaldeMex.Programming.Facade;

namespace Example
{
    /// <summary>
    /// Does the product manager's part: loads the component, shows its splash, initializes it and
    /// runs it with or without its main window.
    /// Arguments: [--nogui] [--shell TOOL] [--debug] [--label TEXT] [project file]
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its COM-based features, such as the
        /// clipboard and drag and drop.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            var productManager = new ProductManager(Application.ProductName, Application.ProductVersion);
            string projectFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--nogui": productManager.NoGui = true; break;
                    // This switch and --label take the following argument as their value, so
                    // neither may be the last argument.
                    case "--shell": productManager.InShellMode = true; productManager.StartToolName = args[++i]; break;
                    case "--debug": productManager.ShowDebugGui = true; break;
                    case "--label": productManager.EngineeringProjectVersionInformation.PrototypeLabel = args[++i]; break;
                    // Any other argument, including an unknown switch, counts as the project file,
                    // and a later one replaces an earlier one: "a.project b.project" opens only
                    // b.project.
                    default: projectFile = args[i]; break;
                }
            }
            // The Engine constructor registers its services with the shared component model, so
            // construction alone is enough. It must run before the facade is created and
            // initialized.
            ProductManagerInstances.ProductManager = productManager;
            new Engine();

            var facade = new ComponentFacade();
            Form splash = null;
            if (!productManager.NoGui)
            {
                splash = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, AutoSize = true };
                splash.Controls.Add(facade.CreateSplashControl());
                splash.Show();
                // No message loop runs yet, so this lets the splash paint before the long loading
                // steps.
                Application.DoEvents();
            }

            // Progress goes to 0 and 1 of 3, and to 2 of 3 only when a project file was given.
            var progress = productManager.ProgressDispatcher;
            progress.SetProgress("Loading component", 0, 3);
            // The component directory is the folder of the assembly that holds ComponentFacade.
            facade.ProductComponent = new ProductComponent { ComponentDirectory = Path.GetDirectoryName(typeof(ComponentFacade).Assembly.Location) };
            progress.SetProgress("Initializing component", 1, 3);
            facade.Initialize();
            if (projectFile != null)
            {
                progress.SetProgress("Opening " + projectFile, 2, 3);
                facade.OpenCommandLineProject(projectFile, CommandLineFileType.Unknown);
            }

            facade.BeforeRun();
            if (productManager.NoGui)
            {
                facade.ToolMasterManager.SetToolMaster(true);
                facade.RunWithoutGui();
            }
            else
            {
                // The cast throws InvalidCastException if the tool GUI is not a WinForms one.
                Form form = ((IToolGuiWinForms)facade.ToolGui).GetForm();
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = CoDeSysFrameOptionsHelper.Bounds;
                form.WindowState = CoDeSysFrameOptionsHelper.State;
                form.FormClosing += (sender, e) =>
                {
                    CoDeSysFrameOptionsHelper.State = form.WindowState;
                    // While the window is minimized or maximized, Bounds describes that state, so
                    // RestoreBounds is stored instead: a maximized window saves its normal
                    // rectangle together with Maximized.
                    CoDeSysFrameOptionsHelper.Bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                };
                // The list is read on each idle event, so handlers added later also run; the bool
                // each one returns is ignored.
                Application.Idle += (sender, e) => productManager.HandleOnIdleEvents.ForEach(handler => handler());
                // The splash is not null here, because NoGui does not change after it was checked
                // above.
                splash.Close();
                facade.ToolMasterManager.SetToolMaster(true);
                // Blocks until the form closes; tool master is released only after that.
                Application.Run(form);
                facade.ToolMasterManager.SetToolMaster(false);
            }

            facade.AfterRun();
            facade.Shutdown();
            // Zero unless something set it during the run, such as the shell's exit command.
            return productManager.ExitCode;
        }
    }
}
