/*
 * Sends stored blobs to the browser as files. Content reads ResourceId and the optional
 * state-pocket, view-state and embedded-in keys from the request and loads the blob through the
 * blob loader; HistoricalContent loads the blob as it stood at the AsAt time. Both run the
 * download type check before writing the Content-Disposition header and the bytes, and both return
 * null when no blob is found.
 */
using System;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using System.Web.SessionState;
using GarmeFen.Core.Security;
using GarmeFen.Resources.Blobs;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [SessionState(SessionStateBehavior.ReadOnly)]
    public class ResourceContentController : Controller
    {
        private readonly IBlobLoader _blobLoader;
        private readonly IDownloadableBlobTypeValidator _downloadableBlobTypeValidator;

        public ResourceContentController(IBlobLoader blobLoader, IDownloadableBlobTypeValidator downloadableBlobTypeValidator)
        {
            _blobLoader = blobLoader;
            _downloadableBlobTypeValidator = downloadableBlobTypeValidator;
        }
        
        [HttpGet]
        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        public FileResult Content()
        {
            // Parameters are read from HttpContext.Current rather than from action arguments, so
            // Request.Params covers the query string, form, cookies and server variables alike.
            var ctx = System.Web.HttpContext.Current;

            var blob = LoadBlob(ctx);

            if (blob != null)
            {
                // Runs before the header is added, so if this call throws, no Content-Disposition
                // header is written.
                _downloadableBlobTypeValidator.EnsureBlobSafeForDownload(blob);
                
                ctx.Response.AddHeader("Content-Disposition",new ContentDispositionHeaderValue("attachment")
                    {FileName = blob.FileName}.ToString());
        
                return File(blob.TransformToArray(), blob.MimeType);
            }
            
            return null;
        }

        private Blob LoadBlob(HttpContext context)
        {
            // A missing or malformed ResourceId makes the Guid constructor throw; the other three
            // keys may be null and are passed on as they are.
            var blobId = new Guid(context.Request.Params["ResourceId"]);
            var statePocketKey = context.Request.Params["StatePocketKey"];
            var viewStateKey = context.Request.Params["ViewStateKey"];
            var embeddedIn = context.Request.Params["EmbeddedIn"];

            return _blobLoader.LoadBlob(blobId, statePocketKey, viewStateKey, embeddedIn);
        }

        [HttpGet]
        [PelvazoRoute(OrganizationRoute = true, AllowViewer = true)]
        public FileResult HistoricalContent()
        {
            var ctx = System.Web.HttpContext.Current;
 
            var blobId = new Guid(ctx.Request.Params["ResourceId"]);
            // Parsed with DateTimeOffset.Parse, so a missing or unparsable AsAt value throws
            // before any blob is loaded.
            var asat = DateTimeOffset.Parse((ctx.Request.Params["AsAt"]));

            var blob = _blobLoader.LoadHistoricalBlob(blobId, asat);

            if (blob != null)
            {
                _downloadableBlobTypeValidator.EnsureBlobSafeForDownload(blob);

                // ImageBlob instances are sent inline so the browser can display them; every other
                // blob type goes out as an attachment.
                var dispositionType = blob is ImageBlob ? "inline" : "attachment";

                ctx.Response.AddHeader("Content-Disposition",new ContentDispositionHeaderValue(dispositionType)
                    {FileName = blob.FileName}.ToString());
        
                return File(blob.TransformToArray(), blob.MimeType);
            }
            
            return null;
        }
    }
}
