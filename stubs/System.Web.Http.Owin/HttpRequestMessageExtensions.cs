// Part of the System.Web.Http.Owin stand-in (not served): the OWIN context of a Web API request, as
// HttpMessageHandlerAdapter stores it in the request's properties; null for a request that didn't come through OWIN.
using Microsoft.Owin;

namespace System.Net.Http
{
    public static class HttpRequestMessageExtensions
    {
        public static IOwinContext GetOwinContext(this HttpRequestMessage request) =>
            request.Properties.TryGetValue("MS_OwinContext", out var context) ? context as IOwinContext : null;
    }
}
