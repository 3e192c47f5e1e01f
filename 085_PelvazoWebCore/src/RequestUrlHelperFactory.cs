/*
 * Builds MVC UrlHelper objects for one request: the RequestContext given to the constructor is
 * kept and used by every helper it creates.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Pelvazo.Web.Core
{
    /// <see cref="IUrlHelperFactory"/>
    public class RequestUrlHelperFactory : IUrlHelperFactory
    {
        private readonly RequestContext m_requestContext;

        /// <param name="requestContext">The current request's context</param>
        public RequestUrlHelperFactory(RequestContext requestContext)
        {
            m_requestContext = requestContext;
        }

        /// <see cref="IUrlHelperFactory.Create"/>
        public UrlHelper Create()
        {
            // Each call returns a new helper; none is cached or shared.
            return new UrlHelper(m_requestContext);
        }
    }
}
