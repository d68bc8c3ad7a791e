// Stand-in for the product manager program that loads the component: its instance, logging,
// progress, idle handlers, version information and the component contracts. Host stand-in only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using JaldeMex.ProductManager.Common.EngineeringProjectVersion;
using JaldeMex.ProductManager.Common.Logging;
using JaldeMex.ProductManager.Common.Progress;

namespace JaldeMex.ProductManager.Common
{
    public static class ProductManagerInstances
    {
        /// <summary>
        /// Set by the host before the component is created.
        /// </summary>
        public static ProductManager ProductManager { get; set; }
    }

    public class ProductManager
    {
        public ProductManager(string productName, string productVersion)
        {
            EngineeringProjectVersionInformation.InformationalProductName = productName;
            EngineeringProjectVersionInformation.InformationalProductVersion = productVersion;
        }

        public bool NoGui { get; set; }
        public bool InShellMode { get; set; }
        public string StartToolName { get; set; }
        public bool ShowDebugGui { get; set; }
        public int ExitCode { get; set; }
        public LogManager LogManager { get; } = new LogManager();
        public ProgressDispatcher ProgressDispatcher { get; } = new ProgressDispatcher();
        public List<Func<bool>> HandleOnIdleEvents { get; } = new List<Func<bool>>();
        public EngineeringProjectVersionInformation EngineeringProjectVersionInformation { get; } = new EngineeringProjectVersionInformation();
    }
}

namespace JaldeMex.ProductManager.Common.Logging
{
    public interface ILogger
    {
        void Debug(string message);
        void Fatal(string message, Exception exception);
    }

    public class LogManager
    {
        public ILogger GetLogger(string name)
        {
            return new ConsoleLogger(name);
        }
    }

    /// <summary>
    /// Writes each entry to the console with the logger's name.
    /// </summary>
    public class ConsoleLogger : ILogger
    {
        private readonly string name;

        public ConsoleLogger(string name)
        {
            this.name = name;
        }

        public void Debug(string message)
        {
            Console.WriteLine("[{0}] DEBUG {1}", name, message);
        }

        public void Fatal(string message, Exception exception)
        {
            Console.WriteLine("[{0}] FATAL {1} {2}", name, message, exception);
        }
    }
}

namespace JaldeMex.ProductManager.Common.Progress
{
    public class ProgressEventArg : EventArgs
    {
        public string Message { get; set; }
        public int Current { get; set; }
        public int Total { get; set; }
    }

    public class ProgressDispatcher
    {
        public event EventHandler<ProgressEventArg> ProgressChanged;

        /// <summary>
        /// A message without counts.
        /// </summary>
        public void SetProgress(string message)
        {
            SetProgress(message, -1, -1);
        }

        public void SetProgress(string message, int current, int total)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArg { Message = message, Current = current, Total = total });
        }
    }
}

namespace JaldeMex.ProductManager.Common.EngineeringProjectVersion
{
    public class EngineeringProjectVersionInformation
    {
        public string InformationalProductName { get; set; }
        public string InformationalProductVersion { get; set; }
        public string PrototypeLabel { get; set; }
    }

    public enum CompatibilityResult
    {
        Compatible,
        Incompatible
    }

    public interface IToolInformation
    {
    }

    public interface IEngineeringProjectVersionCallbacks
    {
        CompatibilityResult DetermineToolCompatibility(string name, IToolInformation toolInformation, out string message);
        string GetAdditionalToolEngineeringProjectVersionData();
    }
}

namespace JaldeMex.ProductManager.Common.Splash
{
    public interface ISplashControlFactory
    {
        Control CreateSplashControl();
    }
}

namespace JaldeMex.ProductManager.Common.Components
{
    public enum InitializationPriorities
    {
        FACADE
    }

    public enum CommandLineFileType
    {
        Unknown,
        Project,
        ProjectArchive
    }

    public interface IProductComponent
    {
        string ComponentDirectory { get; }
    }

    public class ProductComponent : IProductComponent
    {
        public string ComponentDirectory { get; set; }
    }

    public interface IComponentDescription
    {
        string Name { get; }
        string DisplayName { get; }
        Icon SmallIcon { get; }
        Icon LargeIcon { get; }
        InitializationPriorities InitializationPrority { get; }
        string LicensingProtectionData { get; }
    }

    public interface ILocalToolMasterManager
    {
        bool NeedsToolMaster { get; }
        void SetToolMaster(bool toolMaster);
        bool GetToolMaster();
    }

    public interface IToolGui
    {
    }

    public interface IToolGuiWinForms : IToolGui
    {
        Form GetForm();
    }

    public interface IComponentFacade
    {
        IComponentDescription ComponentDescription { get; }
        IProductComponent ProductComponent { get; set; }
        ILocalToolMasterManager ToolMasterManager { get; }
        IToolGui ToolGui { get; }
        IEngineeringProjectVersionCallbacks EngineeringProjectVersionCallbacks { get; }
        void Initialize();
        void OpenCommandLineProject(string projectFileName, CommandLineFileType fileType);
        void BeforeRun();
        void RunWithoutGui();
        void AfterRun();
        void Shutdown();
    }
}
