/*
 * Supplies the current organization to shared services. A static override wins whenever it is set.
 * Otherwise the organization is read from the per-request cache, and on a request's first read the
 * resolver computes it and the cache stores it.
 */
namespace GarmeFen.Portal.Modules
{
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Security;
    using GarmeFen.Portal.Controllers;
    using Pelvazo.Utilities;
    using Pelvazo.Web.Core;
    using Pelvazo.Web.Core.Mvc;

    [SingleInstance(As = [typeof(IOrganizationSource)])]
    internal class OrganizationSource : IOrganizationSource
    {
        private readonly RequestOrganizationResolver _organizationResolver;

        private readonly IRequestContext _requestContext;

        public OrganizationSource(RequestOrganizationResolver organizationResolver, IRequestContext requestContext)
        {
            this._organizationResolver = organizationResolver;
            this._requestContext = requestContext;
        }

        /// <summary>
        /// Outside an available request, GetOrAddOrganization returns null without calling the
        /// resolver, so this yields null unless the override is set.
        /// </summary>
        public Organization Organization =>
            StaticOrganization.OrganizationOverride ??
            this._requestContext.GetOrAddOrganization(this._organizationResolver.ResolveOrganization);   
    }
}
