using _3S.CoDeSys.Core.ComponentModel;
using _3S.CoDeSys.Core.Objects;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Options;
using _3S.CoDeSys.Core.Views;
using Elau.Epas5.ProjectCompatibilityManager;
using Elau.Olymp.Utility;
using System;
using System.Reflection;
using JaldeMex.Platform.Shell;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// Static access to engine services injected into a single DependencyBag. Nothing is injected
    /// until the first member is used.
    /// </summary>
    static class APEnvironment
    {
        #region Public properties
        /// <summary>
        /// Return the interface to use to create a new project; to get Logic Builder menu bar and to refresh the library.
        /// </summary>
        public static IEngine2 Engine
        {
            // The first access through bag.Value runs the DependencyBag constructor and therefore
            // the injection.
            get { return bag.Value.EngineProvider.Value; }
        }
        /// <summary>
        /// Return the interface that process to get the opened edior.
        /// </summary>
        public static IObjectManager ObjectMgr
        {
            get { return bag.Value.ObjectManagerProvider.Value; }
        }

        public static IOptionStorage OptionStorage
        {
            get { return bag.Value.OptionStorageProvider.Value; }
        }

        public static IUtilityManager UtilityManager
        {
            get { return bag.Value.UtilityManagerProvider.Value; }
        }

        /// <summary>
        /// Injected as optional, so callers must allow for null; SetToolMaster uses ?. for this.
        /// </summary>
        public static IProjectCompatibilityManager ProjectCompatibilityManagerOrNull
        {
            get { return bag.Value.ProjectCompatibilityManagerProvider.Value; }
        }

        /// <summary>
        /// Create and return the main-application interface instance
        /// </summary>
        public static ISoMachineShell TryCreateSoMachineShell()
        {
            // Injected as optional; RunWithoutGui treats a null result as no shell being
            // available.
            return bag.Value.SoMachineShellProvider.Create();
        }

        /// <summary>
        /// Create the user interface instance to be shared for both  main-application and Logic Builder UIs
        /// </summary>
        public static IFrame CreateFrame()
        {
            return bag.Value.FrameProvider.Create();
        }

        /// <summary>
        /// Create the aspect of message to be logged on the Logic Builder user interface
        /// </summary>
        public static IMessageService CreateMessageService()
        {
            return bag.Value.MessageServiceProvider.Create();
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Lazy&lt;T&gt; with a factory is thread-safe by default, so concurrent first calls build
        /// one bag. If the constructor throws, that exception is cached and rethrown on every later
        /// access.
        /// </summary>
        static System.Lazy<DependencyBag> bag = new System.Lazy<DependencyBag>(() => new DependencyBag());

        #endregion
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    class DependencyBag : IDependencyInjectable
    {
        #region Public properties

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IEngine2> EngineProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IObjectManager> ObjectManagerProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IOptionStorage> OptionStorageProvider { get; private set; }

        [InjectSingleInstance(Shared = true)]
        public ISharedSingleInstanceProvider<IUtilityManager> UtilityManagerProvider { get; private set; }

        /// <summary>
        /// Marked Optional, so a missing compatibility manager does not stop injection.
        /// </summary>
        [InjectSingleInstance(Shared = true, Optional = true)]
        public ISharedSingleInstanceProvider<IProjectCompatibilityManager> ProjectCompatibilityManagerProvider { get; private set; }

        [InjectSpecificInstance("{150AE427-5BAB-47E5-A8E9-6EA42AF078F4}", Optional = true)]
        public ISingleInstanceProvider<ISoMachineShell> SoMachineShellProvider { get; private set; }

        /// <summary>
        /// Unlike the shell, the frame and message service are required instances.
        /// </summary>
        [InjectSpecificInstance("{F9E83065-701C-4cb4-90D4-DDC4C1FB8EB6}")]
        public ISingleInstanceProvider<IFrame> FrameProvider { get; private set; }

        [InjectSpecificInstance("{207F4213-7A88-4b1b-9E0B-ABC7119EF16F}")]
        public ISingleInstanceProvider<IMessageService> MessageServiceProvider { get; private set; }

        #endregion

        #region Constructors

        public DependencyBag()
        {
            // Fills the attributed provider properties; they stay unset until this call returns.
            _3S.CoDeSys.Core.ComponentModel.ComponentModel.Singleton.InjectDependencies(this, this.GetType());
        }

        #endregion

        #region IDependencyInjectable Members

        /// <summary>
        /// Nothing to finish after injection.
        /// </summary>
        public void InjectionComplete()
        {
        }

        #endregion
    }
}
