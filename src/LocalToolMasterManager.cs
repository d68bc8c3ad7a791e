/*
 * Tracks whether this tool holds the tool-master role and chooses which message service the engine
 * uses. Initialize must run first: it picks the custom message service and installs it, and until
 * then SetToolMaster throws. SetToolMaster installs a service, saves all editors when the role is
 * lost, records the flag, and then passes it on to a subtools manager and a compatibility manager
 * where they exist. Exceptions from passing the flag on are written to the engine message service
 * and are not rethrown.
 */
using System;
using JaldeMex.Platform.Shell;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Views;
using _3S.CoDeSys.Core.Components;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Components;

namespace JaldeMex.Programming.Facade
{
    public class LocalToolMasterManager : ILocalToolMasterManager
    {
        private const string EPAS_SUBTOOLS_MANAGER_SYSTEM_INSTANCE_NAME = "Elau.Epas5.SubtoolsManagment.IEpasSubtoolsManager";
        private readonly IComponentFacade componentFacade;
        /// <summary>
        /// Starts false, so an early SetToolMaster(false) is not a true-to-false change and saves
        /// no editors.
        /// </summary>
        private bool toolMaster = false;

        public LocalToolMasterManager(IComponentFacade componentFacade)
        {
            this.componentFacade = componentFacade;
        }

        public IMessageService CustomMessageService { get; set; }
        public IMessageService _3SMessageService { get; set; }

        public bool NeedsToolMaster
        {
            get { return true; }
        }

        public void SetToolMaster(bool toolMaster)
        {
            if (this.CustomMessageService == null)
                throw new ApplicationException("Custom message service not initialized!");

            // If the role is granted but _3SMessageService is null, the custom service stays in
            // place. In no-GUI mode both fields hold the same object, so either branch installs
            // the engine's own service.
            if (toolMaster && this._3SMessageService != null)
            {
                APEnvironment.Engine.SetMessageService(this._3SMessageService);
            }
            else
            {
                APEnvironment.Engine.SetMessageService(this.CustomMessageService);
            }

            // Editors are saved only on a change from true to false. Old true with new false saves
            // them; false to false and any change to true do not.
            if (this.toolMaster == true && toolMaster == false)
            {
                var editorManager = APEnvironment.Engine.EditorManager;
                if (editorManager != null)
                    editorManager.SaveAllEditors(true);
            }

            try
            {
                // The flag is set before the subtools call, so it keeps the new value even if that
                // call throws.
                this.toolMaster = toolMaster;
                this.SetSubtoolsManagerToolMaster(toolMaster);
            }
            catch (Exception ex)
            {
                APEnvironment.Engine.MessageService.Error(ex.Message + "\r\n" + ex.StackTrace);
            }

            try
            {
                // The compatibility manager is injected as optional and may be null. In that case
                // nothing happens here.
                APEnvironment.ProjectCompatibilityManagerOrNull?.SetToolMaster(toolMaster);
            }
            catch (Exception ex)
            {
                APEnvironment.Engine.MessageService.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        public bool GetToolMaster()
        {
            return toolMaster;
        }
        /// <summary>
        /// Inform the LogicBulider subtool of Tool Master availability
        /// </summary>
        private void SetSubtoolsManagerToolMaster(bool value)
        {
            // Check of tool master functionality is only necessary for all "stand-alone"-Versions.
            if (!ComponentManager.Singleton.InstanceFactory.IsSystemInstanceAvailable(EPAS_SUBTOOLS_MANAGER_SYSTEM_INSTANCE_NAME)) return;
           
            // With dynamic, ToolMaster is bound at run time, so an instance without a settable
            // ToolMaster throws a binder exception. The catch in SetToolMaster reports it.
            dynamic epasSubtoolsManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance(EPAS_SUBTOOLS_MANAGER_SYSTEM_INSTANCE_NAME);
            if(epasSubtoolsManager == null) return;

            epasSubtoolsManager.ToolMaster = value;
        }

        /// <summary>
        /// Initialize the messages for CoDeSys engine service or custom engine service
        /// </summary>
        public void Initialize()
        {
            // In no-GUI mode the engine's existing service becomes the custom service and also
            // fills _3SMessageService.
            if (NoGui) // Standalone or background build mode
            {
                this.CustomMessageService = APEnvironment.Engine.MessageService;// Standalone or background build mode
                this._3SMessageService = this.CustomMessageService; // Standalone or background build mode
            }
            else
            {
                this.CustomMessageService = APEnvironment.CreateMessageService(); // Full version of programming
            }

            // Both branches end here, so after Initialize the engine always uses
            // CustomMessageService.
            APEnvironment.Engine.SetMessageService(this.CustomMessageService);
        }

        private bool NoGui
        {
            get 
            { 
                return JaldeMex.ProductManager.Common.ProductManagerInstances.ProductManager.NoGui;
            }
        }
    }
}
