// Stand-in for System.Web.Http.Owin (package Microsoft.AspNet.WebApi.Owin, not served), written from the callers:
// each OWIN request becomes an HttpRequestMessage for Web API's HttpServer, and its HttpResponseMessage is written
// back to the OWIN response; a request no Web API route matches goes on down the pipeline.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Hosting;
using Microsoft.Owin;

namespace System.Web.Http.Owin
{
    public class HttpMessageHandlerAdapter : OwinMiddleware
    {
        private readonly HttpMessageInvoker _invoker;
        private readonly HttpConfiguration _configuration;

        /// <summary>
        /// This stub takes the server directly, whereas the real adapter takes
        /// HttpMessageHandlerOptions, which also carry the buffer policy, the exception logger and
        /// handler, and the app's disposing token.
        /// </summary>
        public HttpMessageHandlerAdapter(OwinMiddleware next, HttpServer server) : base(next)
        {
            _invoker = new HttpMessageInvoker(server, disposeHandler: false);
            _configuration = server.Configuration;
        }

        public override async Task Invoke(IOwinContext context)
        {
            var owinRequest = context.Request;
            var request = new HttpRequestMessage(new HttpMethod(owinRequest.Method), owinRequest.Uri);
            var body = owinRequest.Body ?? Stream.Null;
            if (!string.Equals(owinRequest.Method, "GET", StringComparison.OrdinalIgnoreCase) && !string.Equals(owinRequest.Method, "HEAD", StringComparison.OrdinalIgnoreCase))
                request.Content = new StreamContent(body);
            foreach (var header in owinRequest.Headers)
            {
                if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            request.Properties["MS_OwinEnvironment"] = context.Environment;
            request.Properties["MS_OwinContext"] = context;
            request.Properties[HttpPropertyKeys.IsLocalKey] = new Lazy<bool>(() => context.Get<bool>("server.IsLocal"));
            // The request's context carries the OWIN user (a request has none until one is set: HttpServer makes one
            // only where it is missing).
            if (context.Request.User != null)
                request.SetRequestContext(new System.Web.Http.Controllers.HttpRequestContext
                {
                    Configuration = _configuration,
                    Principal = context.Request.User,
                    Url = new System.Web.Http.Routing.UrlHelper(request),
                    VirtualPathRoot = _configuration.VirtualPathRoot,
                    IsLocal = context.Get<bool>("server.IsLocal"),
                });

            // Exceptions from the handler or from writing the response pass straight up here,
            // whereas the real adapter hands them to Web API's exception logger and handler.
            using (request)
            using (var response = await _invoker.SendAsync(request, context.Request.CallCancelled).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.NotFound && request.Properties.ContainsKey("MS_NoRouteMatched"))
                {
                    await Next.Invoke(context).ConfigureAwait(false);
                    return;
                }

                var owinResponse = context.Response;
                owinResponse.StatusCode = (int)response.StatusCode;
                owinResponse.ReasonPhrase = response.ReasonPhrase;
                foreach (var header in response.Headers)
                    owinResponse.Headers.SetValues(header.Key, header.Value.ToArray());
                if (response.Content != null)
                {
                    foreach (var header in response.Content.Headers)
                        owinResponse.Headers.SetValues(header.Key, header.Value.ToArray());
                    // The body streams to OWIN without being buffered and without a Content-Length
                    // taken from it, whereas the real adapter buffers the response first when its
                    // buffer policy says so.
                    await response.Content.CopyToAsync(owinResponse.Body).ConfigureAwait(false);
                }
            }
        }
    }
}

namespace Owin
{
    using System.Web.Http.Owin;

    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpConfiguration configuration)
            => builder.UseWebApi(new HttpServer(configuration ?? throw new ArgumentNullException(nameof(configuration))));

        public static IAppBuilder UseWebApi(this IAppBuilder builder, HttpServer httpServer)
            => builder.Use(typeof(HttpMessageHandlerAdapter), httpServer);
    }
}
