/*
 * Serves images from the application-wide image pool by their pool key over anonymous GET, using
 * the pool's content type and, when asked, sending them as a named download.
 */
namespace GarmeFen.Portal
{
    using System.IO;
    using System.Web;
    using System.Web.Mvc;
    using GarmeFen.Portal.Helpers;
    using Pelvazo.Text;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Routing;
    

    [PelvazoRoute(null, AllowAnonymous=true, LowLogLevel=true)]
    public class PooledImageController : Controller
    {    
        /// <summary>
        /// Used both as the action's parameter name and as a CacheForever argument, so both refer
        /// to the same flag.
        /// </summary>
        internal const string ForceDownload = "forceDownload";

        [HttpGet]
        [CacheForever("key", ForceDownload)]
        public FileResult PooledImage(string key, bool forceDownload = false)
        {
            if (key.IsNullOrEmpty())
                throw new PortalException("PooledImage requested without a Poolkey.");

            var image = ApplicationImagePool.Instance.GetImage(key);
            if (image == null)
                throw new PortalException("Can't find the specified image's binary data.");
            var contentType = ApplicationImagePool.Instance.GetContentType(key);
            // Giving File a download name sends the image as an attachment; without one, the
            // browser may display it inline.
            return forceDownload ? File(image.ToArray(), contentType, FileDownloadName(key)) : File(image.ToArray(), contentType);
        }        

        private static string FileDownloadName(string key)
        {
            return ApplicationImagePool.Instance.GetFullFileName(key).EscapeForWindowsFileName();
        }
    }
}
