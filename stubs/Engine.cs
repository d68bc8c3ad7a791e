// Stand-in for the engine that the component drives: commands, projects, editors, message
// services, the main frame and the services it registers with the component model. Host stand-in
// only; the host creates it once.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using _3S.CoDeSys.Core.Components;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core.Options;
using _3S.CoDeSys.Core.Views;
using Elau.Epas5.ProjectCompatibilityManager;
using Elau.Epas5.SubtoolsManagment;
using Elau.Olymp.Utility;
using JaldeMex.Platform.Shell;

namespace _3S.CoDeSys.Core
{
    public delegate void EngineStateHandler();

    public interface IEngine2
    {
        IFrame Frame { get; set; }
        ICommandManager2 CommandManager { get; }
        IMessageService MessageService { get; }
        void SetMessageService(IMessageService messageService);
        EditorManager EditorManager { get; }
        Projects Projects { get; }
        event EngineStateHandler UIReady;
    }

    public interface ICommandManager2
    {
        void ExecuteCommand(Guid commandType, string[] arguments);
    }

    public interface IProject
    {
        string Path { get; }
        int Handle { get; }
    }

    public class Project : IProject
    {
        public Project(string path, int handle)
        {
            Path = path;
            Handle = handle;
        }

        public string Path { get; private set; }
        public int Handle { get; private set; }
    }

    public class Projects
    {
        private readonly List<IProject> opened = new List<IProject>();

        public IProject PrimaryProject { get; private set; }

        public IProject GetProjectByHandle(int handle)
        {
            return opened.FirstOrDefault(project => project.Handle == handle);
        }

        internal void Open(string path)
        {
            PrimaryProject = new Project(path, opened.Count + 1);
            opened.Add(PrimaryProject);
        }
    }

    public class Engine : IEngine2, ICommandManager2
    {
        private static readonly Guid OpenProjectCommand = new Guid("{9D09E965-6254-46fd-9C21-B27FD2E97B52}");
        private static readonly Guid ExtractProjectArchiveCommand = new Guid("{82CFEC92-88B8-4c43-803D-839D2905E589}");

        /// <summary>
        /// Registers the engine's services under the types, ids and names the component asks for.
        /// </summary>
        public Engine()
        {
            EditorManager = new EditorManager(this);
            var model = ComponentModel.ComponentModel.Singleton;
            model.RegisterShared(this);
            model.RegisterShared(ObjectManager);
            model.RegisterShared(OptionStorage);
            model.RegisterShared(UtilityManager);
            model.RegisterShared(CompatibilityManager);
            model.RegisterFactory("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}", () => new Frame(this));
            model.RegisterFactory("{207F4213-7A88-4b1b-9E0B-ABC7119EF16F}", () => new MessageService("Custom"));
            model.RegisterFactory("{150AE427-5BAB-47E5-A8E9-6EA42AF078F4}", () => new Shell());
            ComponentManager.Singleton.InstanceFactory.RegisterSystemInstance("Elau.Epas5.SubtoolsManagment.IEpasSubtoolsManager", SubtoolsManager);
        }

        public ObjectManager ObjectManager { get; } = new ObjectManager();
        public OptionStorage OptionStorage { get; } = new OptionStorage();
        public UtilityManager UtilityManager { get; } = new UtilityManager();
        public CompatibilityManager CompatibilityManager { get; } = new CompatibilityManager();
        public EpasSubtoolsManager SubtoolsManager { get; } = new EpasSubtoolsManager();

        public IFrame Frame { get; set; }
        public ICommandManager2 CommandManager { get { return this; } }
        public IMessageService MessageService { get; private set; } = new MessageService("Engine");
        public EditorManager EditorManager { get; private set; }
        public Projects Projects { get; } = new Projects();

        public event EngineStateHandler UIReady;

        public void SetMessageService(IMessageService messageService)
        {
            MessageService = messageService;
        }

        internal void RaiseUIReady()
        {
            UIReady?.Invoke();
        }

        /// <summary>
        /// Opens a project file, or extracts a zip archive into a folder beside it named after it
        /// and opens the .project file in it. A missing file is an error on the message service.
        /// </summary>
        public void ExecuteCommand(Guid commandType, string[] arguments)
        {
            if (commandType != OpenProjectCommand && commandType != ExtractProjectArchiveCommand)
                throw new ArgumentException("Unknown command " + commandType, "commandType");

            string fileName = Path.GetFullPath(arguments[0]);
            if (!File.Exists(fileName))
            {
                MessageService.Error("File not found: " + fileName);
                return;
            }

            if (commandType == ExtractProjectArchiveCommand)
            {
                string folder = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
                if (!Directory.Exists(folder))
                    ZipFile.ExtractToDirectory(fileName, folder);
                Console.WriteLine("Extracted {0} into {1}", fileName, folder);
                fileName = Directory.GetFiles(folder, "*.project", SearchOption.AllDirectories).FirstOrDefault();
                if (fileName == null)
                {
                    MessageService.Error("No .project file in " + folder);
                    return;
                }
            }

            Projects.Open(fileName);
            Console.WriteLine("Opened project {0}", fileName);
        }
    }

    public class EditorManager
    {
        private readonly Engine engine;

        public EditorManager(Engine engine)
        {
            this.engine = engine;
        }

        public void SaveAllEditors(bool force)
        {
            Console.WriteLine("Saving all editors");
            if (engine.Projects.PrimaryProject != null)
                engine.ObjectManager.RaiseProjectSaved(engine.Projects.PrimaryProject.Handle);
        }
    }

    /// <summary>
    /// The main window: one editor tab for each project switched to.
    /// </summary>
    public class Frame : Form, IFrame
    {
        private readonly Engine engine;
        private readonly TabControl editors = new TabControl { Dock = DockStyle.Fill };

        /// <summary>
        /// The frame has no context menu, so this stays false.
        /// </summary>
        private bool _bInDisplayContextMenu = false;

        public Frame(Engine engine)
        {
            this.engine = engine;
            Text = "Engine";
            Controls.Add(editors);
        }

        public Form Form { get { return this; } }
        public IMessageService MessageService { get; } = new MessageService("Frame");

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            engine.RaiseUIReady();
        }

        private void OnPrimaryProjectSwitched(IProject oldProject, IProject newProject)
        {
            string name = Path.GetFileName(newProject.Path);
            editors.TabPages.Add(new TabPage(name));
            Text = name;
        }
    }
}

namespace _3S.CoDeSys.Core.Views
{
    public interface IFrame
    {
        Form Form { get; }
        IMessageService MessageService { get; }
    }

    public interface IMessageService
    {
        void Error(string message);
    }

    public class MessageService : IMessageService
    {
        private readonly string name;

        public MessageService(string name)
        {
            this.name = name;
        }

        public void Error(string message)
        {
            Console.WriteLine("[{0}] ERROR {1}", name, message);
        }
    }
}

namespace _3S.CoDeSys.Core.Objects
{
    public delegate void ProjectSavedEventHandler(object sender, ProjectSavedEventArgs e);

    public class ProjectSavedEventArgs : EventArgs
    {
        public ProjectSavedEventArgs(int projectHandle)
        {
            ProjectHandle = projectHandle;
        }

        public int ProjectHandle { get; private set; }
    }

    public interface IObjectManager
    {
        event ProjectSavedEventHandler ProjectSaved;
    }

    public class ObjectManager : IObjectManager
    {
        public event ProjectSavedEventHandler ProjectSaved;

        internal void RaiseProjectSaved(int projectHandle)
        {
            ProjectSaved?.Invoke(this, new ProjectSavedEventArgs(projectHandle));
        }
    }
}
