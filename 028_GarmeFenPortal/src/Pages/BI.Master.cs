/*
 * Master page that sets the page title to the application name and adds a global stylesheet link
 * to the page head on every request. The constructor passes a callback to
 * FakeInjection.Construct.With that stores the three dependencies, and OnInit relies on them being
 * set by then. The link's URL is built from the Css controller's Portal action with the stylesheet
 * hash and the current user agent as route values, so each hash and user-agent pair gets its own
 * URL.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using GarmeFen.Core;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers.Compatibility;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Pages
{
	public partial class BI : MasterPage
	{
		private PortalStyleSheets _portalStyleSheets;
		private IUrlHelperFactory _urlHelperFactory;
		private IFormattedApplicationInformation _applicationInfo;

		public BI()
		{
			FakeInjection.Construct.With<PortalStyleSheets, IUrlHelperFactory, IFormattedApplicationInformation>(
				(portalStylesheets, urlHelperFactory, applicationInfo) =>
				{
					_portalStyleSheets = portalStylesheets;
					_urlHelperFactory = urlHelperFactory;
					_applicationInfo = applicationInfo;
				});
		}

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Page.Title = _applicationInfo.ApplicationName;

            // A control added at run time is not kept across postbacks, so the stylesheet link is added on every request.
            AddGlobalStylesheetLinkToPage();
        }

        void AddGlobalStylesheetLinkToPage()
        {
            // Set on the form on every request, alongside the link, because both are added from
            // OnInit.
            Page.Form.Attributes["viewerName"] = "Portal";

            var globalLink = new System.Web.UI.HtmlControls.HtmlGenericControl("link");
            globalLink.Attributes["rel"] = "stylesheet";
            // The shared id constant lets other code that knows
            // PortalThemeManager.GlobalStylesheetsLinkId find this element.
            globalLink.Attributes["id"] = PortalThemeManager.GlobalStylesheetsLinkId;
            globalLink.Attributes["href"] = _urlHelperFactory.Create().Action("Portal", "Css", new
            {
				hash = _portalStyleSheets.Hash(),
                userAgent = UserAgent.Current.ToString()
            });
            globalLink.Attributes["type"] = "text/css";


            Page.Header.Controls.Add(globalLink);
        }
    }
}
