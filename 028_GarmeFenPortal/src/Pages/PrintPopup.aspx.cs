/*
 * Popup page shown while a print is generated. OnInit takes the URL resolver and splash
 * stylesheets from FakeInjection.Construct.With and points the splash stylesheet link at a hashed
 * Css URL. Page_Load builds the print URL for the request's StatePocketKey and adds a notifyReady
 * script to the head that navigates there. It also shows the generating message.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Modules;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using GarmeFen.Portal.Helpers.StyleSheets;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Pages
{
    public class PrintPopup : Page
    {
		private IUrlResolver _urlResolver;
		private LoadingSplashStyleSheets _loadingSplashStyleSheets;

		protected HtmlHead Head;
		protected HtmlLink LoadingSplashStyles;
        protected HtmlGenericControl BodyMessage;

        /// <summary>
        /// Format string; {0} takes the state pocket key.
        /// </summary>
        public static string PrintPopupUrl => "PrintPopup.aspx?StatePocketKey={0}";

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            FakeInjection.Construct.With<IUrlResolver, LoadingSplashStyleSheets>(
                (urlResolver, loadingSplashStyleSheets) =>
                {
                    _urlResolver = urlResolver;
                    _loadingSplashStyleSheets = loadingSplashStyleSheets;
                });
            LoadingSplashStyles.Attributes["href"] = _urlResolver.Action("LoadingSplash", "Css",
                new { hash = _loadingSplashStyleSheets.Hash() });
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Yields "/" at the site root or "/app/" under a virtual directory, so the print path
            // can be appended directly.
            var applicationPath = VirtualPathUtility.AppendTrailingSlash(HttpRuntime.AppDomainAppVirtualPath);
            // Request.Params looks in the query string, form, cookies and server variables; a
            // missing key passes null.
            var printUrl = applicationPath + PrintResourceToPdfController.PrintUrlForStatePocket(Request.Params["StatePocketKey"]);

            var readyHandler = new HtmlGenericControl("script");
            readyHandler.Attributes["type"] = "text/javascript";
            var script = new StringBuilder();
            script.AppendLine("function notifyReady(){ ");
            script.AppendLine(@"  try {");
            // JavaScriptStringEncode escapes quotes, so the URL cannot end the single-quoted
            // literal early.
            script.AppendLine(@"    document.location.href = '" + HttpUtility.JavaScriptStringEncode(printUrl) + "';");
            script.AppendLine("  } catch (e) { }");
            script.AppendLine("}");
            readyHandler.InnerHtml = script.ToString();

            Head.Controls.Add(readyHandler);

            BodyMessage.InnerHtml = ControlText.Message_PrintingGenerating;
        }
    }
}
