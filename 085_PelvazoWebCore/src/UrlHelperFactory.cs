using System.Web;
using System.Web.Mvc;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The application-wide IUrlHelperFactory (registered by name for the interface), which
    /// single-instance services such as the portal's MvcUrlResolver hold: each helper is built for
    /// the request being served when it is asked for. RequestUrlHelperFactory is the one bound to a
    /// given request.
    /// </summary>
    public class UrlHelperFactory : IUrlHelperFactory
    {
        public UrlHelper Create() => new UrlHelper(HttpContext.Current.Request.RequestContext);
    }
}
