using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// A resource's path is the names of its folders from the root down and its own name, in the organization its
    /// policy belongs to. A path given as text or segments names its organization in its first segment when an
    /// organization has that name; otherwise it lies in the fallback organization.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IOrganizationResourcePathFactory) })]
    public class OrganizationResourcePathFactory : IOrganizationResourcePathFactory
    {
        private readonly IResourcePathEncoder _pathEncoder;
        private readonly IResourceProvider _resources;
        private readonly IResourceOrganizationResolver _organizationResolver;
        private readonly IOrganizations _organizations;

        public OrganizationResourcePathFactory(IResourcePathEncoder pathEncoder, IResourceProvider resources,
            IResourceOrganizationResolver organizationResolver, IOrganizations organizations)
        {
            _pathEncoder = pathEncoder;
            _resources = resources;
            _organizationResolver = organizationResolver;
            _organizations = organizations;
        }

        /// <summary>
        /// Null when no resource has the id.
        /// </summary>
        public OrganizationResourcePath Build(Guid resourceId)
        {
            var properties = _resources.GetResourceProperties(resourceId);
            if (properties == null)
            {
                return null;
            }

            var names = new List<string>();
            for (var current = properties; current != null; current = current.IsRoot ? null : _resources.GetResourceProperties(current.Parent.Id))
            {
                names.Insert(0, current.Name.DefaultCultureValue);
            }
            return new OrganizationResourcePath(_pathEncoder, new AbsoluteResourcePath(names, _pathEncoder.EscapePath(names)),
                _organizationResolver.Organization(properties));
        }

        public OrganizationResourcePath Build(string pathMaybeWithOrganization, IOrganization fallbackOrganization) =>
            Build(_pathEncoder.ParsePath(pathMaybeWithOrganization), fallbackOrganization);

        public OrganizationResourcePath Build(IResourcePath pathMaybeWithOrganization, IOrganization fallbackOrganization)
        {
            var first = pathMaybeWithOrganization.Path.FirstOrDefault();
            var organization = first == null ? null : _organizations.GetOrganization(first);
            if (organization != null)
            {
                var rest = pathMaybeWithOrganization.Path.Skip(1).ToList();
                return new OrganizationResourcePath(_pathEncoder, new AbsoluteResourcePath(rest, _pathEncoder.EscapePath(rest)), organization);
            }
            return new OrganizationResourcePath(_pathEncoder, pathMaybeWithOrganization,
                fallbackOrganization ?? throw new OrganizationNotSpecifiedException());
        }
    }
}
