/*
 * Keeps a hidden client-side navigation pane controller in step with server events. OnInit builds
 * the child controls and subscribes to two EventManager events. Either handler records a config
 * and raises _willUpdate, and OnPreRender then asks the conditional update panel to refresh. The
 * dummy script control inside that panel is wired to GetScriptDescriptors, so a refresh sends the
 * client a descriptor that carries the current config.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    public class NavigationPaneController : BaseControl, IScriptControl
    {
        private PelvazoUpdatePanel _updatePanel;
        // the ScriptManager can't handle the dynamically ClientScriptDescriptors, it thinks they don't exist.
        // so we add dummy script controls, that will return any client-scripts we want.
        private DummyScriptControl _dummyScriptControl;
        private HtmlGenericControl _divNavigationPaneController;
        private NavigationPaneConfig _config;

        private bool _willUpdate;

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            _divNavigationPaneController = new HtmlGenericControl("div")
                                           {
                                               ID = "divNavigationPaneController"
                                           };
            // The div only anchors the client component, whose element id is its ClientID, so it
            // is hidden.
            _divNavigationPaneController.Style["display"] = "none";

            _dummyScriptControl = new DummyScriptControl()
                                  {
                                      ID = "dummyScriptControl",
                                      RealScriptDescriptors = GetScriptDescriptors,
                                      RealScriptReferences = GetScriptReferences
                                  };

            _divNavigationPaneController.Controls.Add(_dummyScriptControl);

            // With Conditional mode and ChildrenAsTriggers off, the panel refreshes only on an
            // explicit request such as the one in OnPreRender, so unrelated postbacks do not
            // resend the descriptor.
            _updatePanel = new PelvazoUpdatePanel
                           {
                               ID = "upNavPaneController", 
                               UpdateMode = UpdatePanelUpdateMode.Conditional,
                               ChildrenAsTriggers = false
                           };
            _updatePanel.ContentTemplateContainer.Controls.Add(_divNavigationPaneController);
            
            Controls.Add(_updatePanel);
        }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            // Children are built before the handlers are attached, so a handler or OnPreRender
            // always finds _updatePanel and the div in place.
            EnsureChildControls();
            EventManager.Current.NavigationPaneViewChanged += EventManager_NavigationPaneViewChanged;
            EventManager.Current.PortalPaneCollectionChanged += EventManager_PortalTabCollectionChanged;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            // The flag is read only here, so an event that fires after this point is not sent back
            // in this response.
            if (_willUpdate)
            {
                _updatePanel.RequestUpdate();
            }
        }

        private void EventManager_NavigationPaneViewChanged(object sender, Controls.NavigationPaneViewChangedEventArgs e)
        {
            _willUpdate = true;
            _config = e.Config;
        }

        private void EventManager_PortalTabCollectionChanged(object sender, System.EventArgs e)
        {
            _willUpdate = true;
            // A change to the pane collection discards any config from an earlier view change and
            // falls back to the default.
            _config = NavigationPaneConfig.Default;
        }

        /// <seealso cref="IScriptControl.GetScriptDescriptors" />
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new EscapedScriptControlDescriptor(typeof (NavigationPaneController).FullName, _divNavigationPaneController.ClientID);
            // _config keeps its field default until one of the two handlers has run on this
            // instance.
            descriptor.AddProperty("Config", _config);

            yield return descriptor;
        }

        /// <seealso cref="IScriptControl.GetScriptReferences" />
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // An empty array, so the dummy control registers no script files.
            return new ScriptReference[0];
        }
    }
}
