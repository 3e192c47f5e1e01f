/*
 * Top-level portal body control. It adds the child bootstraps and managers, then resolves
 * branding, profile and copilot access at init. These decide whether the design bar, copilot chat
 * and navigation pane are shown. The design bar and the navigation pane are never visible
 * together. On first load, and whenever the pane collection changes, prerender registers a script
 * that sets the multipane container's background watermark. Its state pocket key is derived from
 * the current page key and cannot be assigned. It registers itself as a script control whose
 * descriptor targets divRE.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls.UserControls.ColorPicker;
using GarmeFen.Portal.Helpers.Branding;
using GarmeFen.Portal.Modules;
using GarmeFen.Portal.Pages;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls.UserControls
{
    /// <summary>
    /// The UI surface for the portal body.
    /// </summary>
    public class PortalBody : BaseControl, ICanHasStatePocket, IProvidesStatePocketKeys, IScriptControl, INotifyStatePocketDisposed, IDisposable
    {
        /// <summary>
        /// Name under which the color picker popup is exposed as a client global.
        /// </summary>
        public static readonly string GlobalColorPickerClientName = "GlobalColorPicker";

        /// <summary>
        /// Prefix combined with the current page key, giving each page its own state pocket key.
        /// </summary>
        const string PortalBodySessionKey = @"C0476B87-7DD4-4fa6-8A4F-58D35319D52D";
        NewResourcePopupBootstrap _newResourcePopupBootstrap;
        ResourceLoadManager _resourceLoadManager;
        PostbackCommandManager _postbackCommandManager;
        LicenseCheckBootstrap _licenseCheckBootstrap;
        bool _portalPanesChanged;
        IBranding _branding;

        protected HtmlGenericControl divRE;
        protected HtmlGenericControl navPane;
        protected HtmlGenericControl navPaneContainer;
        protected PortalTabStrip portalTabStrip;
        protected HtmlGenericControl multipaneViewContainer;
        protected MultipaneView multipaneView;
        protected ReactBootstrapControl designBar;
        protected ReactBootstrapControl copilotChat;
        protected PelvazoUpdatePanel globalBitsPanel;
        protected ColorSelector ColorPickerPopup;

        /// <summary>
        /// The key for this control's state pocket.
        /// </summary>
        public override string StatePocketKey
        {
            get { return PortalBodySessionKey + PageKey.Current; }
            // The key is always derived, so any attempt to assign it throws.
            protected set { throw new NotSupportedException(); }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            navPaneContainer.Controls.Add(new AngularBootstrapControl(@"BI/Portal/Client/NavigationPane/NavigationPane.html", "{}"));

            _newResourcePopupBootstrap = new NewResourcePopupBootstrap() { ID = "newResourceBootStrap" };
            Controls.Add(_newResourcePopupBootstrap);

            _resourceLoadManager = new ResourceLoadManager { ID = "resourceLoadManager" };
            Controls.Add(_resourceLoadManager);

            _postbackCommandManager = new PostbackCommandManager { ID = "postbackCommandManager" };
            Controls.Add(_postbackCommandManager);

            _licenseCheckBootstrap = new LicenseCheckBootstrap { ID = "licenseCheckBootstrap" };
            Controls.Add(_licenseCheckBootstrap);

            // Lets client code reach the shared color picker through the global name.
            ColorPickerPopup.ClientGlobalObjectName = GlobalColorPickerClientName;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);


            IOrganizationScopedProfile profile = null;
            ICopilotAccessLevels copilotAccess = null;

            // The callback fills the fields and locals. Only the branding is kept in a field,
            // because prerender reads it to build the watermark.
            FakeInjection.Construct.With<IBranding, IOrganizationScopedProfile, ICopilotAccessLevels>((branding, organizationScopedProfile, copilotAccessLevels) =>
            {
                _branding = branding;
                profile = organizationScopedProfile;
                copilotAccess = copilotAccessLevels;
            });

            EnsureChildControls();
            // The design bar shows only for new UI profiles, while the navigation pane further
            // down shows only for the rest.
            designBar.Visible = profile.IsUsingNewUI();
            copilotChat.Visible = copilotAccess.CanUseCopilot;

            EventManager.Current.PortalPaneCollectionChanged += EventManager_PortalPaneCollectionChanged;
            // On first load the watermark script is emitted even though no pane change event has
            // fired.
            if (FirstTimeLoaded)
                _portalPanesChanged = true;

            navPane.Visible = !profile.IsUsingNewUI();
            
            
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (_portalPanesChanged)
            {
                // The watermark shows only with no custom logo and no open panes. For example, a
                // custom logo always yields "none".
                var showWatermark = (!_branding.IsCustomLogo) && (MultipaneViewController.ForPageKey(PageKey.Current).Panes.None());
                // An empty watermark URL also resolves to "none", which clears the background.
                var backgroundkWatermark = _branding.WatermarkUrl.IsNotEmpty() ? "url(" + _branding.WatermarkUrl + ")" : "none";
                // The CSS change is applied when the client application initializes, targeting the
                // container by its client ID.
                string script = @"Sys.Application.add_init(function () { $('#" + multipaneViewContainer.ClientID + @"').css('background-image', '" + (showWatermark ? backgroundkWatermark : "none") + @"'); });";
                BasePage.GetCurrent(Page).RegisterScriptBlock(script);
            }
        }


        protected override void OnPreRenderWhenRendering(EventArgs e)
        {
            base.OnPreRenderWhenRendering(e);

            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The client component is bound to the divRE element rather than to this control's own
            // element.
            var descriptor = new EscapedScriptControlDescriptor(typeof(PortalBody).FullName, divRE.ClientID);

            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;  // No script reference
        }

        void EventManager_PortalPaneCollectionChanged(object sender, EventArgs e)
        {
            _portalPanesChanged = true;
        }
    }
}
