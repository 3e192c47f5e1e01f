/*
 * Serves content by path. It tries the synchronous provider first and uses the asynchronous one
 * only when that returns null. The content's last-modified time, in ISO 8601 form, serves as the
 * ETag, so clients revalidating with If-None-Match get a 304 when nothing changed.
 */
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using System.Web.SessionState;
using Pelvazo.Attributes;
using Pelvazo.Time.Formatting;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Routing;

namespace Pelvazo.Web.Core.Controllers;

[PelvazoRoute(AllowAnonymous = true, AllowPreStartup = true, LowLogLevel = true)]
[SessionState(SessionStateBehavior.Disabled)]
[TypeScriptService]
public class ContentController : Controller
{
    private readonly ICombinedContentProvider _contentProvider;
    private readonly IAsyncCombinedContentProvider _asyncContentProvider;
    private readonly IRequest _request;
    private readonly IResponse _response;

    public ContentController(
        ICombinedContentProvider contentProvider,
        IAsyncCombinedContentProvider asyncContentProvider,
        IRequest request,
        IResponse response)
    {
        _contentProvider = contentProvider;
        _asyncContentProvider = asyncContentProvider;
        _request = request;
        _response = response;
    }

    [PelvazoRoute("ServiceWorker.js", OrganizationRoute = true)]
    [HttpGet]
    public Task<ActionResult> ServiceWorker()
    {
        // Maps the root-level ServiceWorker.js route onto a fixed content path through the File
        // action.
        return File("BI/Portal/Scripts/Consumer/ServiceWorker.js");
    }

    [PelvazoRoute("Content/{*path}")]
    [HttpGet]
    public async Task<ActionResult> File(string path)
    {
        var content = _contentProvider.Content(path) ?? await _asyncContentProvider.Content(path);
        if (content is null)
            throw new NotFoundException();

        // Only an exact string match with the header returns 304. Any other value, including a
        // missing header, gets a full response.
        var ETag = content.LastModified.ToIso8601();
        if (ETag == _request.Headers["If-None-Match"])
            return new HttpStatusCodeResult(304, "Not Modified");

        _response.Cache.SetETag(ETag);
        // Max age zero with an ETag makes clients revalidate on every use.
        _response.Cache.SetMaxAge(TimeSpan.Zero);
        _response.Cache.SetCacheability(HttpCacheability.ServerAndPrivate);

        return base.File(content.CreateStream(), content.ContentType);
    }
}
