/*
 * Outermost master page for the portal layout. CreateChildControls adds the drag-drop manager to
 * the Dcph placeholder. OnInit builds the URL helper, applies feature-switch overrides on first
 * load and checks the page key against the session. It also registers the page key hidden field,
 * hooks script-manager, error and pre-render handlers, and tags the body with a language class.
 * OnLoad validates anti-forgery tokens on postbacks when that switch is on. As an IScriptControl
 * it supplies a theme manager descriptor, an optional heartbeat, and script references on first
 * load only.
 */
using GarmeFen.Core.Cultures;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.StatusRibbons;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Filters;
using GarmeFen.Portal.FrameworkScripts;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelvazo.FeatureSwitching;
using Pelvazo.Text;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Scripts;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Pages
{
    /// <summary>
    /// Container for the styles, scripts, and markup that defines the overall layout and general functions of the <see cref="BI"/> portal.
    /// </summary>
    public partial class Framework : MasterPage, IScriptControl
    {
        private UrlHelper _urlHelper;
		private DesignerClientObjectScripts _designerClientObjectScripts;
		private ICultureProvider _cultureProvider;

        /// <summary>
        /// Static and shared by all instances; one minute becomes 60 in the client's
        /// IntervalSeconds.
        /// </summary>
        static TimeSpan _heartBeatInterval = TimeSpan.FromMinutes(1);

        DragDropManagerControl _dragDropManager;
        /// <summary>
        /// EnsureChildControls makes the control exist even when this is read before child controls
        /// would otherwise be built.
        /// </summary>
        public DragDropManagerControl DragDropManager { get { EnsureChildControls(); return _dragDropManager; } }

        public Framework()
        {
			FakeInjection.Construct.With<DesignerClientObjectScripts, ICultureProvider>(
				(clientObjectScripts, cultureProvider) => 
				{
					_designerClientObjectScripts = clientObjectScripts;
					_cultureProvider = cultureProvider;
				});
        }
        protected override void CreateChildControls() {
            base.CreateChildControls();
            _dragDropManager = new DragDropManagerControl() { ID = "dragDropManager" };
            Dcph.Controls.Add(_dragDropManager);

        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // GetScriptReferences uses this helper later in the request, so it must be set here.
            _urlHelper = new UrlHelper(Request.RequestContext);

            if (!IsPostBack)
                FeatureSwitchOverrides.InitializeUserOverrides();

            // Runs before the hidden field is registered, so a postback with an unknown page key
            // throws before any other setup.
            EnsurePageIsInSession();
            ScriptManager.RegisterHiddenField(Page, PageKey.PageKeyHiddenFieldName, PageKey.Current);

            ScriptManager1.LoadScriptsBeforeUI = true;
            // The handler registers this master as a script control; without it,
            // GetScriptDescriptors and GetScriptReferences are never called.
            ScriptManager1.PreRender += ScriptManager1_PreRender;
            // BasePage's postback catch raises this event, and the handler shows the message in
            // ErrorRibbon.
            EventManager.Current.ErrorOccurred += EventManager_ErrorOccurred;
            Page.PreRenderComplete += Page_PreRenderComplete;

			var bodyAttribs = body.Attributes;
			// Appends a class such as " lang-en" for English content; on an empty attribute the
			// result keeps the leading space.
			bodyAttribs["Class"] += " lang-" + _cultureProvider.ContentCulture.TwoLetterISOLanguageName;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack && PortalSwitch.AntiForgery.Enabled)
                AntiForgeryValidation.Validate();
        }

        /// <summary>
        /// A first load records the page key as known. A postback whose key is not known throws the
        /// session-timeout diagnostic, whose retry button points at the current URL.
        /// </summary>
        private void EnsurePageIsInSession()
        {
            if (!IsPostBack)
                PageKey.MarkCurrentAsKnown();
            else if (!PageKey.IsKnownPage(PageKey.Current))
                throw new SessionTimeoutDiagnosticException
                {
                    Icon = new EmbeddedImage(typeof(ResourceNames).Assembly, "GarmeFen.Portal.Pages.Diagnostics.TroubleshootError.svg"),
                    Heading = CommonText.Label_SessionError,
                    ShowRetryButton = true,
                    RetryUrl = Request.Url.ToString(),
                    HideGoBackMessage = true,
                    HideInvestigationMessage = true
                };
        }

        private void Page_PreRenderComplete(object sender, EventArgs e)
        {
            PortalThemeManager.RegisterStylesheetScript((Page)sender);
        }

        private void EventManager_ErrorOccurred(object sender, StatusRibbonEventArgs e)
        {
            ErrorRibbon.DisplayMessage(e.Message, e.Details, e.SourceId);
            // Needed so the ribbon refreshes during partial postbacks.
            ErrorRibbon.RequestUpdate();
        }

        public void ScriptManager1_PreRender(object sender, EventArgs e)
        {
            // ScriptManager requires a script control to be registered before its descriptors are.
            ScriptManager1.RegisterScriptControl(this);
            ScriptManager1.RegisterScriptDescriptors(this);
        }


        /// <summary>
        /// Instance-side script descriptor/scripts.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // The theme manager descriptor is always emitted; the heartbeat comes only while
            // NewHeartbeat is off. With ClientID "x", the heartbeat's ID is "xHeartbeat".
            yield return BuildThemeManagerDescriptor(ClientID);
            if (!PortalSwitch.NewHeartbeat.Enabled)
            {
                var heartbeat = new ScriptComponentDescriptor("GarmeFen.Portal.Controls.Heartbeat");
                var intervalSeconds = (int)_heartBeatInterval.TotalSeconds;
                heartbeat.ID = ClientID + "Heartbeat";
                heartbeat.AddProperty("IntervalSeconds", intervalSeconds);
                yield return heartbeat;
            }
        }

        /// <summary>
        /// Static so it can be built without a Framework instance; Components is added as a script
        /// property, so the JSON goes out as a raw expression, not a string.
        /// </summary>
        public static ScriptDescriptor BuildThemeManagerDescriptor(string clientId)
        {
            var themeManager = new ScriptComponentDescriptor("GarmeFen.Portal.Controls.ThemeManager");
            themeManager.ID = clientId + "ThemeManager";
            themeManager.AddProperty("GlobalObject", "ThemeManager");
            themeManager.AddProperty("ImageGeneratorUrl", ImageGeneratorController.ImageGeneratorHandlerPath);
            themeManager.AddScriptProperty("Components", LegacyWebFormsSerializer.LegacyToJson(PortalThemeManager.Current.ClientComponents()));
            return themeManager;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // Postbacks return no references, so the three scripts are referenced only on the
            // initial load.
            if (IsPostBack) 
                yield break;

			// The ordered-scripts hash is part of the URL, so the URL changes when that hash
			// changes.
			yield return new ScriptReference(_urlHelper.Action("Designer", "ClientObjects", new { hash = _designerClientObjectScripts.OrderedScripts.Hash() }));

			yield return new ScriptReference(_urlHelper.Action("File", "Content", 
				new { contentPath = "BI/Portal/Scripts/External/DesignerScriptLoader.js" }));
			

			yield return new ScriptReference(_urlHelper.Action("File", "Content",
				new { contentPath = "BI/Portal/dist/designer.js" }));

		}
    }
}
