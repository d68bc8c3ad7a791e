/*
 * xUnit tests that start the component through a shared host and check its observable effects on
 * the engine. They cover the message service in use with and without a GUI, the logged start-up
 * line, the description names and icon sizes, and the version callbacks. They also check opening a
 * project or an archive from the command line, the shell's exit code, tool master switching and
 * the frame option defaults. The tests share one engine, the console and the component model
 * singleton. Tests that redirect the console or replace a registration put it back in a finally
 * block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Views;
using JaldeMex.ProductManager.Common.Components;
using JaldeMex.ProductManager.Common.EngineeringProjectVersion;
using JaldeMex.Programming.Facade;
using Xunit;

namespace Tests
{
    public class FacadeTests
    {
        [Fact]
        public void InitializeSetsBaseDirectoryAndMessageServiceAndLogs()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // Output is captured to find the log line. It is restored in finally so that later
            // tests get the real console even when an assert fails.
            Console.SetOut(output);
            try
            {
                IMessageService engineOwn = Host.Engine.MessageService;
                // Without a GUI, the engine keeps its own message service, and the manager keeps
                // it as the 3S one.
                var withoutGui = (LocalToolMasterManager)Host.StartComponent(true).ToolMasterManager;
                Assert.Same(engineOwn, Host.Engine.MessageService);
                Assert.Same(engineOwn, withoutGui._3SMessageService);

                // With a GUI, a custom service replaces the engine's service, and no 3S service is
                // kept.
                var withGui = (LocalToolMasterManager)Host.StartComponent(false).ToolMasterManager;
                Assert.NotSame(engineOwn, withGui.CustomMessageService);
                Assert.Same(withGui.CustomMessageService, Host.Engine.MessageService);
                Assert.Null(withGui._3SMessageService);
            }
            finally
            {
                Console.SetOut(console);
            }
            // The base directory is the parent of the component directory: for a component folder
            // C:\a\b\bin it is C:\a\b.
            Assert.Equal(Path.GetDirectoryName(Host.ComponentDirectory), Host.Engine.UtilityManager.Environment.EpasBaseDirectory);
            // The prefix is the console logger's format, with the logger named Facade.
            Assert.Contains("[Facade] DEBUG ComponentFacade LogicBuilder Initialization ...", output.ToString());
        }

        [Fact]
        public void ComponentDescriptionGivesNamesAndBothIconSizes()
        {
            IComponentDescription description = Host.StartComponent(true).ComponentDescription;
            Assert.Equal("Logic Builder", description.Name);
            Assert.Equal("Logic Builder", description.DisplayName);
            using (Icon small = description.SmallIcon)
            using (Icon large = description.LargeIcon)
            {
                Assert.Equal(new Size(16, 16), small.Size);
                Assert.Equal(new Size(32, 32), large.Size);
            }
        }

        [Fact]
        public void VersionCallbacksReportCompatibleWithoutExtraData()
        {
            IEngineeringProjectVersionCallbacks callbacks = Host.StartComponent(true).EngineeringProjectVersionCallbacks;
            string message;
            // Any tool name with null information is expected to be compatible and to give no
            // message.
            Assert.Equal(CompatibilityResult.Compatible, callbacks.DetermineToolCompatibility("Other Tool", null, out message));
            Assert.Null(message);
            Assert.Equal("", callbacks.GetAdditionalToolEngineeringProjectVersionData());
        }

        [Fact]
        public void CommandLineProjectOpensProjectOrExtractsArchive()
        {
            var facade = Host.StartComponent(true);
            string project = Host.CreateProjectFile("Plain.project");
            facade.OpenCommandLineProject(project, CommandLineFileType.Project);
            Assert.Equal(project, Host.Engine.Projects.PrimaryProject.Path);

            string archive = Host.CreateArchive("Packed.zip", "Inner.project");
            facade.OpenCommandLineProject(archive, CommandLineFileType.ProjectArchive);
            // The engine extracts an archive into a folder beside it named without the extension,
            // so Packed.zip gives Packed\Inner.project.
            Assert.Equal(Path.Combine(Path.GetDirectoryName(archive), "Packed", "Inner.project"), Host.Engine.Projects.PrimaryProject.Path);
        }

        [Fact]
        public void UnknownFileTypeIsChosenByExtensionInEitherCase()
        {
            var facade = Host.StartComponent(true);
            // An upper-case extension must still be recognized as an archive, so the extension is
            // compared without regard to case.
            string archive = Host.CreateArchive("Upper.PROJECTARCHIVE", "FromUpper.project");
            facade.OpenCommandLineProject(archive, CommandLineFileType.Unknown);
            Assert.EndsWith("FromUpper.project", Host.Engine.Projects.PrimaryProject.Path);

            string project = Host.CreateProjectFile("Lower.project");
            facade.OpenCommandLineProject(project, CommandLineFileType.Unknown);
            Assert.Equal(project, Host.Engine.Projects.PrimaryProject.Path);
        }

        [Fact]
        public void EmptyOrWhitespaceProjectNameIsRefused()
        {
            var facade = Host.StartComponent(true);
            // Both an empty name and a whitespace-only name must throw, whether the file type is
            // given or unknown.
            Assert.Throws<ArgumentException>(() => facade.OpenCommandLineProject("", CommandLineFileType.Project));
            Assert.Throws<ArgumentException>(() => facade.OpenCommandLineProject("  ", CommandLineFileType.Unknown));
        }

        [Fact]
        public void ShellExitCodeReachesTheProductManager()
        {
            var facade = Host.StartComponent(true);
            Host.ProductManager.InShellMode = true;
            Host.ProductManager.StartToolName = "Logic Builder";
            // The shell reports "help" as unknown; "exit 3" ends it with 3, which must reach the
            // product manager's ExitCode.
            Console.SetIn(new StringReader("help\nexit 3\n"));
            facade.RunWithoutGui();
            Assert.Equal(3, Host.ProductManager.ExitCode);
        }

        [Fact]
        public void ShellRunsOnlyForThisToolAndAMissingOrFailingShellKeepsTheExitCode()
        {
            var facade = Host.StartComponent(true);
            Host.ProductManager.InShellMode = true;
            Host.ProductManager.ExitCode = 7;

            var input = new StringReader("exit 3\n");
            Console.SetIn(input);
            // The tool name comparison is case-sensitive: "logic builder" starts no shell, so the
            // input line is left unread.
            Host.ProductManager.StartToolName = "logic builder";
            facade.RunWithoutGui();
            Assert.Equal("exit 3", input.ReadLine());

            Host.ProductManager.StartToolName = "Logic Builder";
            // Reading from a disposed StringReader throws ObjectDisposedException, and the earlier
            // exit code of 7 must survive that failure.
            input.Dispose();
            facade.RunWithoutGui();
            Assert.Equal(7, Host.ProductManager.ExitCode);

            const string shellId = "{150AE427-5BAB-47E5-A8E9-6EA42AF078F4}";
            // A factory that gives null means no shell is available. The real factory is put back
            // in finally because the component model singleton is shared by all tests.
            ComponentModel.Singleton.RegisterFactory(shellId, () => null);
            try
            {
                Console.SetIn(new StringReader("exit 3\n"));
                facade.RunWithoutGui();
                Assert.Equal(7, Host.ProductManager.ExitCode);
            }
            finally
            {
                ComponentModel.Singleton.RegisterFactory(shellId, () => new JaldeMex.Platform.Shell.Shell());
            }
        }

        [Fact]
        public void SetToolMasterBeforeInitializeThrows()
        {
            // Switching tool master on a facade that was never initialized must throw
            // ApplicationException.
            Assert.Throws<ApplicationException>(() => new ComponentFacade().ToolMasterManager.SetToolMaster(true));
        }

        [Fact]
        public void ToolMasterSwitchesMessageServiceAndSavesEditorsWhenLost()
        {
            var facade = Host.StartComponent(false);
            var manager = (LocalToolMasterManager)facade.ToolMasterManager;
            // Set by hand because a start with a GUI keeps no 3S service.
            manager._3SMessageService = new MessageService("3S");
            facade.OpenCommandLineProject(Host.CreateProjectFile("Saved.project"), CommandLineFileType.Project);
            int saved = 0;
            // Counts only saves of the primary project, which SaveAllEditors raises through the
            // object manager.
            ProjectSavedEventHandler countSaves = (sender, e) => saved += e.ProjectHandle == Host.Engine.Projects.PrimaryProject.Handle ? 1 : 0;
            Host.Engine.ObjectManager.ProjectSaved += countSaves;
            try
            {
                manager.SetToolMaster(true);
                Assert.True(manager.GetToolMaster());
                Assert.Same(manager._3SMessageService, Host.Engine.MessageService);
                Assert.True(Host.Engine.SubtoolsManager.ToolMaster);
                Assert.True(Host.Engine.CompatibilityManager.ToolMaster);

                manager.SetToolMaster(false);
                // The repeated false must not save again, so saved stays at 1: editors are saved
                // only when tool master changes from held to lost.
                manager.SetToolMaster(false);
                Assert.Equal(1, saved);
                Assert.False(manager.GetToolMaster());
                Assert.Same(manager.CustomMessageService, Host.Engine.MessageService);
                Assert.False(Host.Engine.SubtoolsManager.ToolMaster);
                Assert.False(Host.Engine.CompatibilityManager.ToolMaster);
            }
            finally
            {
                Host.Engine.ObjectManager.ProjectSaved -= countSaves;
            }
        }

        [Fact]
        public void FrameOptionsStartAtDefaultsAndKeepWhatIsStored()
        {
            Host.StartComponent(true);
            // Without stored options, the bounds start at 640 by 480 at the origin, and the state
            // starts as Normal.
            Assert.Equal(new Rectangle(0, 0, 640, 480), CoDeSysFrameOptionsHelper.Bounds);
            Assert.Equal(FormWindowState.Normal, CoDeSysFrameOptionsHelper.State);

            // Stored values must read back unchanged.
            CoDeSysFrameOptionsHelper.Bounds = new Rectangle(10, 20, 800, 600);
            CoDeSysFrameOptionsHelper.State = FormWindowState.Maximized;
            Assert.Equal(new Rectangle(10, 20, 800, 600), CoDeSysFrameOptionsHelper.Bounds);
            Assert.Equal(FormWindowState.Maximized, CoDeSysFrameOptionsHelper.State);
        }
    }
}
