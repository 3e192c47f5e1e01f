/*
 * Script-callable web service that marks a stylesheet group's CSS as changed for a page and
 * returns refresh information for that link and page.
 */
namespace GarmeFen.Portal.WebServices
{
    using System.Web.Script.Services;
    using System.Web;
    using System.Web.Services;
    using GarmeFen.Core.Resources;
    using GarmeFen.Portal.Controls;
    using GarmeFen.Portal.Helpers;
    using GarmeFen.Portal.Modules;

    [System.Web.Script.Services.ScriptService]
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ResourceWebService : WebService
    {
        [WebMethod]
        public RefreshStyleSheetsInfo RefreshStyleSheetInfo(string pageKey, string linkId)
        {
            // The session write lock is held across both the change notice and building the reply,
            // and disposal releases it even if either step throws.
            using (WebServiceHelper.AcquireSessionWriteLock())
            {
                PortalThemeManager.StylesheetGroupCssHasChanged(linkId, pageKey);

                var refreshStyleSheetInfo = new RefreshStyleSheetsInfo(linkId, pageKey);

                return refreshStyleSheetInfo;
            }
        }
    }
}
