using System;
using System.Reactive.Linq;
using System.Web.UI;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Exceptions;
using Pelvazo.Logging;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Controls;
using Pelvazo.Web.Core.Resources;
using Resource = GarmeFen.Core.Resources.Resource;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Base type for interactive resource controls.
    /// Derived classes provide specific user interface controls that edit
    /// specific resource types and provide an interactive design-time experience.
    /// </summary>
    public abstract class InteractiveResourceControl<T> : InteractiveResourceControl
        where T : Resource
    {
        /// <summary>
        /// A control that can be used to show a message modally.
        /// This empty control is not reloaded from config and does not provide content.
        /// </summary>
        protected ModalPopupContainer SimpleMessagePopup
        {
            get; set;
        }

        /// <summary>
        /// Type-appropriate instance of the target resource from our framework state pocket.
        /// </summary>
        internal T ResourceInstance
        {
            get
            {
                // Throws if the state pocket has no resource reference or if the stored resource
                // is not a T; the writable copy is returned, so edits go to the session's
                // resource.
                return (T)((IResourceReference)StatePocket[GarmeFen.Portal.Modules.ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite;
            }
        }

        public override Resource ResourceInstanceGeneric
        {
            get { return ResourceInstance; }
        }

        protected override void OnInitSafe(EventArgs e)
        {
            base.OnInitSafe(e);

            //SimpleMessagePopup is declared in the designer and defaults to not being visible.  
            //When the popup is declared in the layout by the designer, we get viewstate issues updating the contents.
            //The control should not be part of viewstate. We can keep it in this crappy hard-coded format, until the controls
            //are fully removed.
            SimpleMessagePopup = new ModalPopupContainer { ControlType = typeof(SimpleMessageBox), ID = "SimpleMessagePopup" };
            // Created in code on every init, with a fixed ID, so it is rebuilt the same way each
            // request instead of being restored from viewstate.
            Controls.Add(SimpleMessagePopup);

        }

        protected override void OnPostEventsSafe(EventArgs e)
        {
            base.OnPostEventsSafe(e);

            // Global options change is raised only on first load so listeners are set up once, not
            // on every postback.
            if (FirstTimeLoaded)
            {
                EventManager.Current.InvokeGlobalOptionsChanged(this);
            }
        }

        protected override void OnPreRenderWhenRenderingSafe(EventArgs e)
        {
            base.OnPreRenderWhenRenderingSafe(e);

            // Runs after the base pre-render so control values reflect all state changes made
            // during event handling.
            PopulateControlValues();
        }

        protected void ShowSimpleMessage(string title, string message)
        {
            EventManager.Current.ShowSimpleMessageBox(this, title, message);
        }
    }
}
