using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Views;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Components;
using JaldeMex.ProductManager.Common.Splash;
using JaldeMex.ProductManager.Common.EngineeringProjectVersion;
using JaldeMex.Platform.Shell;
using Elau.Epas5.ProjectCompatibilityManager;
using Elau.Olymp.Utility;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// Entry point the product manager uses to start, run and stop this tool. It also supplies the
    /// control shown on the startup splash.
    /// </summary>
    public class ComponentFacade : IComponentFacade, ISplashControlFactory
    {
        #region Private fields

        readonly IComponentDescription componentDescription = new ComponentDescription();

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor that initialized the Local manager and the Gui provide
        /// </summary>
        public ComponentFacade()
        {
            Logging.Logger.Debug("ComponentFacade LogicBuilder constructor ...");

            // Both are created here so they already exist when Initialize runs. Initialize casts
            // ToolMasterManager back to LocalToolMasterManager, so it must stay that type.
            ToolMasterManager = new LocalToolMasterManager(this);
            ToolGui = new ToolGuiProvider(this);
            
            Logging.Logger.Debug("ComponentFacade LogicBuilder constructor finished.");
        }

        #endregion

        #region IComponentFacade Members

        /// <summary>
        /// No additional cleaning need on the Logic Builder
        /// </summary>
        public void Shutdown()
        {
            Logging.Logger.Debug("ComponentFacade LogicBuilder Shutdown ...");

            Logging.Logger.Debug("ComponentFacade LogicBuilder Shutdown finished.");
        }

        /// <summary>
        /// Initalize the Logic Builder as a Facade class of a Product Manager component.
        /// Manage the state of the software
        /// </summary>
        public void Initialize()
        {
            // ProductComponent must be assigned before this call, because the base directory is
            // taken from the parent folder of its ComponentDirectory. That directory is set before
            // the tool master initialises and installs its message service.
            Logging.Logger.Debug("ComponentFacade LogicBuilder Initialization ...");

            // Set Epas base directory.
            APEnvironment.UtilityManager.Environment.EpasBaseDirectory = Path.GetDirectoryName(this.ProductComponent.ComponentDirectory);

            //Intiliaze local tool master (call the initialization of Logic Builder.
            ((LocalToolMasterManager)this.ToolMasterManager).Initialize();

            // Assign External callback api to handle returning of project version and name information.
            this.EngineeringProjectVersionCallbacks = new EngineeringProjectVersionCallbacks(this);

            Logging.Logger.Debug("ComponentFacade MotionBuilder LogicBuilder finished.");
        }
        /// <summary>
        /// Open a project tile or extract project archive in the Logic Builder dedicated window
        /// </summary>
        public void OpenCommandLineProject(string projectFileName, CommandLineFileType fileType)
        {
            // Null, empty or whitespace-only names are rejected before any command is dispatched.
            if (string.IsNullOrWhiteSpace(projectFileName))
            {
                throw new ArgumentException("projectFileName is null empty.", "projectFileName");
            }

            // Any fileType other than the three handled here is ignored without opening anything.
            switch (fileType)
            {
                case CommandLineFileType.Unknown:
                    // Unknown lets the file extension decide.
                    LoadFileBasedOnFileExtension(projectFileName);
                    break;

                case CommandLineFileType.Project:
                    OpenProject(projectFileName);
                    break;

                case CommandLineFileType.ProjectArchive:
                    ExtractProjectArchive(projectFileName);
                    break;
            }
        }
        /// <summary>
        /// Return the componentDescription initilaized in constructor
        /// </summary>
        public IComponentDescription ComponentDescription
        {
            get { return this.componentDescription; }
        }

        /// <summary>
        /// Provide to main Application no before treatment before launching the Logic Builder window form (User Interface)
        /// </summary>
        public void BeforeRun()
        {
        }
        /// <summary>
        /// Run the Logic Buider when in standalone mode
        /// </summary>
        public void RunWithoutGui()
        {
            var productManager = ProductManagerInstances.ProductManager;
            // The shell runs only in shell mode and only when this tool was chosen as the start
            // tool. The name check is an exact, case-sensitive match against
            // ComponentDescription.Name.
            if (productManager.InShellMode && productManager.StartToolName == this.ComponentDescription.Name)
            {
                try
                {
                    // In case of SoMachine Shell mode, we give control to SoMachine Shell.
                    var somachineShell = APEnvironment.TryCreateSoMachineShell();
                    // A null shell returns without touching ExitCode.
                    if (somachineShell == null)
                    {
                        return;
                    }

                    // Start the shell and get back exit code
                    productManager.ExitCode = somachineShell.RunShell(LogicBuilderToolGuid);
                }
                catch (Exception ex)
                {
                    // The failure is logged and swallowed, and ExitCode keeps its previous value.
                    Logging.Logger.Fatal("Start of SoMachine Shell failed.", ex);
                }
            }
        }
        /// <summary>
        /// Period to be done after the Logic Builder UI is closed but still in the main Application
        /// </summary>
        public void AfterRun()
        {
        }

        /// <summary>
        /// Get the Product Component instance
        /// </summary>
        public IProductComponent ProductComponent { get; set; }

        /// <summary>
        /// Class that that deal with Tool master behaviour of the Logic Builder: Intiliaze first time, toogle in Tool Master or not
        /// </summary>
        public ILocalToolMasterManager ToolMasterManager { get; private set; }

        /// <summary>
        /// Class that provides the menu and tool bar of the Logic Builder
        /// </summary>
        public IToolGui ToolGui { get; private set; }

        /// <summary>
        /// Class that provides the current project version and project name of the Logic Builder
        /// </summary>
        public IEngineeringProjectVersionCallbacks EngineeringProjectVersionCallbacks { get; private set; }
               
        #endregion

        #region ISplashControlFactory members

        /// <summary>
        /// Create Splash Content Control add it to the Main Application
        /// </summary>
        public System.Windows.Forms.Control CreateSplashControl()
        {
            return new SplashContentControl();
        }

        #endregion

        /// <summary>
        /// Load a project or an archive in the Logic Builder dedicated window with priority of one regarding the the extension .projectarchive:
        /// if it's an .projectarchive will extract archive other wise it will open a regular project
        /// </summary>
        private static void LoadFileBasedOnFileExtension(string projectFileName)
        {
            var extension = Path.GetExtension(projectFileName);
            // The check ignores case, so ".ProjectArchive" also extracts. Any other extension, or
            // none, is opened as a project.
            if (StringComparer.InvariantCultureIgnoreCase.Equals(extension, ".projectarchive"))
            {
                ExtractProjectArchive(projectFileName);
            }
            else
            {
                OpenProject(projectFileName);
            }
        }
        /// <summary>
        /// Specific the GUI type of command to execute on open project :this .project file will be opened
        /// in the Logic Builder window
        /// </summary>
        private static void OpenProject(string fileName)
        {
            ((ICommandManager2)APEnvironment.Engine.CommandManager).ExecuteCommand(OpenProjectCommandTypeGuid, new string[] { fileName });
        }
        /// <summary>
        /// Specific the GUI type of command to execute on open project archive :this .projectarchive file will be opened
        /// in the Logic Builder window
        /// </summary>
        private static void ExtractProjectArchive(string fileName)
        {
            ((ICommandManager2)APEnvironment.Engine.CommandManager).ExecuteCommand(ExtractProjectArchiveCommandTypeGuid, new string[] { fileName });
        }

        #region Static fields

        /// <summary>
        /// These identify the engine commands to run. Each command receives a one-element argument
        /// array holding the file name.
        /// </summary>
        static readonly Guid OpenProjectCommandTypeGuid = new Guid("{9D09E965-6254-46fd-9C21-B27FD2E97B52}");
        static readonly Guid ExtractProjectArchiveCommandTypeGuid = new Guid("{82CFEC92-88B8-4c43-803D-839D2905E589}");
        /// <summary>
        /// This id is passed to the shell so it starts this tool.
        /// </summary>
        static readonly Guid LogicBuilderToolGuid = new Guid("{D3DC50DF-089F-4571-ACDC-FED014226B7B}");
              
        #endregion
    }
}
