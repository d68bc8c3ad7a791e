/*
 * Creates the engineering tool's main window on first request and caches it: a new frame is built,
 * its form is taken, and the title and project state are adjusted. An idle check registered with
 * the product manager reads a private frame field through reflection to learn whether a context
 * menu is showing. Each change of the window title appends version, debug, administrator and
 * prototype text. When a primary project already exists, the form's non-public project-switched
 * handler is invoked once the UI reports ready.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Principal;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Components;
using _3S.CoDeSys.Core;

namespace JaldeMex.Programming.Facade
{
    /// <summary>
    /// IToolGui implementation, which has to be provided by the configuration valid for
    /// machine project engineering.
    /// This class produces the specific GUI of the engineering tool (the main frame
    /// form) in method GetForm().
    /// </summary>
    public class ToolGuiProvider : IToolGuiWinForms
    {
        private IComponentFacade componentFacade;
        /// <summary>
        /// Set while the title handler writes form.Text, because that write raises TextChanged
        /// again; the nested call then returns at once instead of appending the suffix a second
        /// time.
        /// </summary>
        private bool ignoreCall; //to prevent infinite recursion loop
        private Form mainForm;
        /// <summary>
        /// Looked up again on every idle check; it holds null when the field is absent or the
        /// lookup throws.
        /// </summary>
        private System.Reflection.FieldInfo contextMenuFlag;

        public ToolGuiProvider(IComponentFacade componentFacade)
        {
            this.componentFacade = componentFacade;
        }

        /// <summary>
        /// Returns true only when the frame's private flag exists and is false. A missing field
        /// yields false, the same answer as an open context menu.
        /// </summary>
        private bool IsContextMenuNotDisplayed()
        {
            try
            {
                //determine the field info of the private field "_bInDisplayContextMenu" using reflection
                contextMenuFlag = APEnvironment.Engine.Frame.GetType().GetField(
                    "_bInDisplayContextMenu",
                    BindingFlags.ExactBinding | BindingFlags.Instance
                    | BindingFlags.GetField | BindingFlags.NonPublic);
            }
            catch
            {
                contextMenuFlag = null;
            }

            if (contextMenuFlag != null)
            {
                return !(bool)contextMenuFlag.GetValue(APEnvironment.Engine.Frame);
            }
            else
            {
                return false;
            }
        }

        //required for GetForm from IToolGui
        public Form GetForm()
        {
            // This runs on every call, before the cache check, so each call to GetForm adds
            // another subscription.
            APEnvironment.ObjectMgr.ProjectSaved += new _3S.CoDeSys.Core.Objects.ProjectSavedEventHandler(ObjectMgr_ProjectSaved);

            if (mainForm == null)
            {
                mainForm = InitializeMainForm();
            }

            return mainForm;
        }

        private Form InitializeMainForm()
        {
            ProductManagerInstances.ProductManager.ProgressDispatcher.SetProgress("Initialize SoMachine LogicBuilder GUI");

            // The frame must be assigned first, because CoDeSysFrameForm reads Frame.Form.
            APEnvironment.Engine.Frame = APEnvironment.CreateFrame();

            Form mainForm = CoDeSysFrameForm;

            #region Load instances configurations
            // The idle handler is registered only when the form is first built, so it is
            // registered once per provider.
            ProductManagerInstances.ProductManager.HandleOnIdleEvents.Add(IsContextMenuNotDisplayed);

            #endregion

            ProductManagerInstances.ProductManager.ProgressDispatcher.SetProgress("");

            mainForm.TextChanged += new EventHandler(mainForm_TextChanged);

            // Invoked directly so the initial title gets its suffix without waiting for a change.
            mainForm_TextChanged(mainForm, EventArgs.Empty);

            ToolMasterManager._3SMessageService = APEnvironment.Engine.Frame.MessageService;
            if (APEnvironment.Engine.Projects.PrimaryProject != null)
            {
                // The handler unsubscribes itself after its first run, so the switch is replayed
                // only once.
                APEnvironment.Engine.UIReady += new EngineStateHandler(Engine_UIReady_OpenEditors);
            }

            return mainForm;
        }

        void Engine_UIReady_OpenEditors()
        {
            CallOnPrimaryProjectSwitchedEventOfForm(mainForm);
            APEnvironment.Engine.UIReady -= Engine_UIReady_OpenEditors;
        }

        /// <summary>
        /// Call the OnPrimaryProjectSwitched mehtod of the form.
        /// </summary>
        /// <param name="form">Main form.</param>
        private void CallOnPrimaryProjectSwitchedEventOfForm(Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // The method is found on mainForm's type but invoked on the form argument. It receives
            // a null sender and the primary project; if no such method exists, nothing happens.
            MethodInfo method = mainForm.GetType().GetMethod("OnPrimaryProjectSwitched", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.InvokeMethod);
            if (method != null)
            {
                method.Invoke(form, new object[] { null, APEnvironment.Engine.Projects.PrimaryProject });
            }
        }


        private void mainForm_TextChanged(object sender, EventArgs e)
        {
            if (ignoreCall)
            {
                return;
            }

            string informationalVersion = ProductManagerInstances.ProductManager.EngineeringProjectVersionInformation.InformationalProductVersion;
            string prototypeLabel = ProductManagerInstances.ProductManager.EngineeringProjectVersionInformation.PrototypeLabel;
            // Example: version "2.0" with debug mode on, an administrator on Windows 6 or later,
            // and label "beta" gives " - 2.0 [DEBUG MODE ACTIVATED] (Administrator) - beta".
            string versionInfoAdd = String.Format(" - {0}", informationalVersion);

            if (ProductManagerInstances.ProductManager.ShowDebugGui)
            {
                versionInfoAdd = String.Format("{0} [DEBUG MODE ACTIVATED]", versionInfoAdd);
            }

            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                // The administrator check runs only on major version 6 or later.
                if (Environment.OSVersion.Version.Major >= 6 && principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    versionInfoAdd = String.Format("{0} (Administrator)", versionInfoAdd);
                }
            }

            if (!string.IsNullOrEmpty(prototypeLabel))
            {
                versionInfoAdd = String.Format("{0} - {1}", versionInfoAdd, prototypeLabel);  //the versionInfoAdd have to be directly after engine version string
            }

            ignoreCall = true;

            //modify the form title.
            try
            {
                Form form = (Form)sender;
                // Trailing spaces are trimmed before the suffix is appended.
                form.Text = form.Text.TrimEnd(new char[] { ' ' }) + versionInfoAdd;
            }
            finally
            {
                ignoreCall = false;
            }
        }

        void ObjectMgr_ProjectSaved(object sender, _3S.CoDeSys.Core.Objects.ProjectSavedEventArgs e)
        {
            APEnvironment.Engine.Projects.GetProjectByHandle(e.ProjectHandle);
        }

        #region helper
        private LocalToolMasterManager ToolMasterManager
        {
            get
            {
                // The as-cast gives null when the facade's manager is of another type.
                return componentFacade.ToolMasterManager as LocalToolMasterManager;
            }
        }

        #endregion

        #region helper

        private static Form CoDeSysFrameForm
        {
            get { return APEnvironment.Engine.Frame.Form; }
        }

        #endregion
    }
}
