using System.Web;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers.StyleSheets;

namespace GarmeFen.Portal.WebServices
{
    /// <summary>
    /// ResourceWebService's answer to a stylesheet refresh: the link to reload and the URL of its group's CSS now
    /// (the hash in it changes with the CSS, so the browser fetches it afresh).
    /// </summary>
    public class RefreshStyleSheetsInfo
    {
        /// <summary>For the script serializer.</summary>
        public RefreshStyleSheetsInfo()
        {
        }

        public RefreshStyleSheetsInfo(string linkId, string pageKey)
        {
            LinkId = linkId;
            Url = StylesheetGroupUrlHelper.GetStylesheetGroupUrl(linkId, pageKey,
                StylesheetSessionHelper.GetStylesheetGroupHash(HttpContext.Current, linkId, pageKey));
        }

        public string LinkId { get; set; }

        public string Url { get; set; }
    }
}
