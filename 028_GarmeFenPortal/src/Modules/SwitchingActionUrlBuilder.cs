/*
 * Builds action URLs and their cache key by choosing, on each call, between an organization-aware
 * builder and a plain one. The choice rests only on whether the organization source reports an
 * organization: null selects the plain builder, and anything else is handed to the organization
 * builder with that organization. One instance is kept per lifetime scope.
 */
using System.Web.Mvc;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Acts as a hub to decide whether we're building an ActionUrl that
    /// needs an organization or not.
    /// </summary>
    [InstancePerLifetimeScope(As = new[] { typeof(IActionUrlBuilder) })]
    class SwitchingActionUrlBuilder : IActionUrlBuilder
    {
        private readonly IOrganizationSource _organizationSource;
        private readonly IOrganizationActionUrlBuilder _organizationActionUrlBuilder;
        private readonly INonOrganizationActionUrlBuilder _nonOrganizationActionUrlBuilder;

        public SwitchingActionUrlBuilder(IOrganizationSource organizationSource, IOrganizationActionUrlBuilder organizationActionUrlBuilder, INonOrganizationActionUrlBuilder nonOrganizationActionUrlBuilder)
        {
            _organizationSource = organizationSource;
            _organizationActionUrlBuilder = organizationActionUrlBuilder;
            _nonOrganizationActionUrlBuilder = nonOrganizationActionUrlBuilder;
        }

        public string CacheKey
        {
            get
            {
                // Read anew on each access rather than stored, so the choice follows the source's
                // current organization.
                var organization = _organizationSource.Organization;
                if (organization == null)
                {
                    return _nonOrganizationActionUrlBuilder.CacheKey;
                }
                return _organizationActionUrlBuilder.CacheKey(organization);
            }
        }

        public string Build(ActionDescriptor action)
        {
            // Same null test as CacheKey, so a URL and its key come from the matching builder when
            // the organization has not changed between the two calls.
            var organization = _organizationSource.Organization;
            if (organization == null)
            {
                return _nonOrganizationActionUrlBuilder.Build(action);
            }
            return _organizationActionUrlBuilder.Build(action, organization);
        }
    }
}
