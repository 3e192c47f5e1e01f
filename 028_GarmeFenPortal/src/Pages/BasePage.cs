/*
 * Base page for the portal, with four jobs. It queues script blocks during the request and emits
 * them as startup scripts through a hidden conditional update panel at PreRenderComplete. It runs
 * postback events under a session write lock, logging non-fatal exceptions and reporting them
 * through EventManager. It finds the outermost Framework master to reach its drag-drop manager. It
 * maps child control IDs to GUID keys kept in a state pocket for this page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.FrameworkScripts;
using System.Web.UI.HtmlControls;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Portal.Pages
{
    /// <summary>
    /// Base implementation of a page for use in GarmeFen.Portal
    /// </summary>
    public partial class BasePage : Page, IProvidesStatePocketKeys
    {
        /// <summary>
        /// Filled by RegisterScriptBlock and read in OnPreRenderComplete; it is never cleared, but
        /// it lives only as long as this page instance.
        /// </summary>
        readonly List<string> _scripts = new List<string>();

        PelvazoUpdatePanel _upScripts;
        IStatePocket _statePocket;
        /// <summary>
        /// Appending PageKey.Current gives each page key its own pocket; subclasses may override
        /// the key.
        /// </summary>
        protected virtual string StatePocketKey { get { return "MasterStatePocket" + PageKey.Current; } }
        /// <summary>
        /// Created on first access from StaticStatePocketProvider and cached for the rest of the
        /// request.
        /// </summary>
        protected IStatePocket StatePocket { get { return _statePocket ?? (_statePocket = StaticStatePocketProvider.GetOrCreate(StatePocketKey)); } }

        Framework _frameworkMaster;

        /// <summary>
        /// Walks the Master chain to the top and keeps it only if it is a Framework; for page → A →
        /// B with B.Master null, B is checked. A null result is not cached, so the walk repeats on
        /// every access.
        /// </summary>
        private Framework FrameworkMaster {
            get {
                if (_frameworkMaster == null) {
                    if (Master == null) return null;
                    MasterPage master = Master;
                    while (master.Master != null)
                        master = master.Master;
                    _frameworkMaster = master as Framework;
                }
                return _frameworkMaster;
            }
        }

        public DragDropManagerControl DragDropManager {
            get {
                if (FrameworkMaster != null) {
                    return FrameworkMaster.DragDropManager;
                }
                // Reached when no page master exists or the outermost master is not a Framework.
                throw new InvalidOperationException("Could not find a DragDropManager control on the current page.");
            }
        }

        /// <summary>
        /// Throws PortalException for null and for any page that is not a BasePage.
        /// </summary>
        public static BasePage GetCurrent(Page page)
        {
            var casted = page as BasePage;

            if ((page as BasePage) == null)
                throw new PortalException("Page is not a BasePage.");

            return casted;
        }

        /// <summary>
        /// Only scripts added before OnPreRenderComplete are emitted; duplicates are emitted once
        /// each.
        /// </summary>
        public void RegisterScriptBlock(string script) {
            _scripts.Add(script);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The panel is conditional and ignores its children as triggers, so it refreshes only
            // when RequestUpdate is called.
            var divScripts = new HtmlGenericControl("div") { ID = "divScripts" };
            divScripts.Style["display"] = "none";
            _upScripts = new PelvazoUpdatePanel
            {
                ID = "upScripts",
                UpdateMode = UpdatePanelUpdateMode.Conditional,
                ChildrenAsTriggers = false
            };
            divScripts.Controls.Add(_upScripts);
            Form.Controls.Add(divScripts);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Building child controls in OnInit makes _upScripts exist before any later phase can
            // register scripts against it.
            EnsureChildControls();
        }

        protected override void OnPreRenderComplete(EventArgs e)
        {
            base.OnPreRenderComplete(e);
            if (_scripts.Any()) {
                foreach (var script in _scripts)
                {
                    // A fresh GUID key per script stops ScriptManager from treating equal
                    // type-and-key pairs as one registration. Registering against _upScripts lets
                    // the scripts travel with that panel in partial postbacks, and the final true
                    // wraps each script in script tags.
                    ScriptManager.RegisterStartupScript(_upScripts, typeof(BasePage), Guid.NewGuid().ToString(), script.EscapeJavascriptScriptBlock(), true);
                }
                // Without this, the conditional panel would not refresh, and queued scripts would
                // not reach the client in an async postback.
                _upScripts.RequestUpdate();
            }
        }

        protected override void RaisePostBackEvent(IPostBackEventHandler sourceControl, string eventArgument)
        {
            try
            {
                // The using block releases the session write lock even when the handler throws.
                using (WebServiceHelper.SessionWriteLock())
                {
                    base.RaisePostBackEvent(sourceControl, eventArgument);
                }
            }
            catch (Exception ex)
            {
                // Exceptions that AlwaysThrow marks are rethrown with their stack. All others are
                // logged with the event argument and shown through InvokeErrorOccurred, so the
                // postback completes with an error message.
                if (ex.AlwaysThrow())
                    throw;

                Serilog.Log.ForContext("EventArgument", (object) eventArgument, false).Error(ex, "Postback Exception: {ExceptionMessage}", ex.Message);
                EventManager.Current.InvokeErrorOccurred(this, CommonText.Error_DefaultMessage, ex.Message);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // Raised after the base page has written its output.
            EventManager.Current.InvokePageRenderComplete(this);
        }

        /// <summary>
        /// The first call for a child ID stores a new GUID in the pocket, and later calls with the
        /// same page key return that stored GUID. Throws for a null child or an empty ID.
        /// </summary>
        public string GetChildStatePocketKey(Control child)
        {
            if (child == null)
                throw new ArgumentNullException("child");
            if (child.ID.IsNullOrEmpty())
                throw new ArgumentException("Control 'child' has no server ID set!");

            if (!StatePocket.ChildKeys().ContainsKey(child.ID))
            {
                var key = Guid.NewGuid().ToString();
                StatePocket.ChildKeys()[child.ID] = key;
            }
            return StatePocket.ChildKeys()[child.ID];
        }

        public void RemoveChildStatePocket(string childId)
        {
            // Throws ArgumentNullException for an empty ID as well as for null.
            if (childId.IsNullOrEmpty())
                throw new ArgumentNullException("childId");
            StatePocket.RemoveChildStatePocket(childId);
        }
    }
}
