using System.Web.Mvc;
using Autofac.AttributeExtensions;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The <see cref="IUrlHelperFactory"/> of the single-instance services (MvcUrlResolver, NonOrganizationActionUrlBuilder,
    /// ...): each helper is a <see cref="RequestUrlHelperFactory"/>'s for the request current when it is asked for, so no
    /// request is kept.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUrlHelperFactory) })]
    public class CurrentRequestUrlHelperFactory : IUrlHelperFactory
    {
        private readonly IRequestContext _requestContext;

        public CurrentRequestUrlHelperFactory(IRequestContext requestContext)
        {
            _requestContext = requestContext;
        }

        public UrlHelper Create() => new RequestUrlHelperFactory(_requestContext.Request.RequestContext).Create();
    }
}
