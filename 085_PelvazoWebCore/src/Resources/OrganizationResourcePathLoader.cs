/*
 * Resolves resource paths within one organization by handing each call to a new ResourcePathLoader
 * that reads through the current user's resource service. The overloads that take an
 * OrganizationResourcePath only split it into path and organization and call the two-argument
 * forms.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Finds the resource a path names in its organization (ResourcePathLoader, reading as the current user).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IOrganizationResourcePathLoader), typeof(IResourcePathLoader) })]
    public class OrganizationResourcePathLoader : IOrganizationResourcePathLoader, IResourcePathLoader
    {
        // A new loader is built on every call and nothing is stored in a field, so this single
        // shared instance keeps no per-organization or per-user state between calls.
        private static ResourcePathLoader Loader(IOrganization organization) =>
            new ResourcePathLoader(organization, CurrentUserResourceService.Static);

        public Guid? ResolvePath(OrganizationResourcePath identifier) => ResolvePath(identifier.ResourcePath, identifier.Organization);

        public Resource GetResourceForRead(OrganizationResourcePath identifier) => GetResourceForRead(identifier.ResourcePath, identifier.Organization);

        public ResourceProperties GetResourceProperties(OrganizationResourcePath identifier) =>
            GetResourceProperties(identifier.ResourcePath, identifier.Organization);

        // Returns the resource's id, or null when the loader cannot resolve the path.
        public Guid? ResolvePath(IResourcePath identifier, IOrganization organization) => Loader(organization).ResolvePath(identifier);

        public Resource GetResourceForRead(IResourcePath identifier, IOrganization organization) => Loader(organization).GetResourceForRead(identifier);

        public ResourceProperties GetResourceProperties(IResourcePath identifier, IOrganization organization) =>
            Loader(organization).GetResourceProperties(identifier);
    }
}
