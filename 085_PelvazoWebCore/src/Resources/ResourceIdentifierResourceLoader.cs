/*
 * Routes a resource identifier to the loader that understands it. Path identifiers go to the path
 * loader along with the organization. Id identifiers go to the guid loader, which does not use the
 * organization. Both methods use the same pattern-matching dispatch. Any other identifier type,
 * including null, yields null rather than an exception.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Exceptions;
using Pelvazo.Localization;
using Pelvazo.Logging;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Autofac registers this class as IResourceIdentifierResourceLoader, with a new instance
    /// created for each dependency that resolves it.
    /// </summary>
    [InstancePerDependency(As = new Type[] { typeof(IResourceIdentifierResourceLoader) })]
    public class ResourceIdentifierResourceLoader : IResourceIdentifierResourceLoader
    {
        #region Constructors

        private IResourcePathLoader resourcePathLoader;
        private IGuidResourceLoader guidResourceLoader;

        public ResourceIdentifierResourceLoader(
            IResourcePathLoader resourcePathLoader,
            IGuidResourceLoader guidResourceLoader
            )
        {
            this.resourcePathLoader = resourcePathLoader;
            this.guidResourceLoader = guidResourceLoader;
        }

        #endregion Constructors

        #region Methods

        public Resource GetResourceForRead(
            IResourceIdentifier identifier,
            GarmeFen.Core.Security.IOrganization organization
            )
        {
            if (identifier is ResourcePathIdentifier rpi)
            {
                return resourcePathLoader.GetResourceForRead(rpi.Path, organization);
            }
            else if (identifier is ResourceIdIdentifier rii)
            {
                return guidResourceLoader.GetResourceForRead(rii.ResourceId);
            }
            // An unrecognized identifier is not reported as an error, so callers see only a null
            // result.
            return null;
        }


        // This works like GetResourceForRead but fetches properties only, with the same branch
        // order and the same null result for unknown types.
        public ResourceProperties GetResourceProperties(
            IResourceIdentifier identifier,
            GarmeFen.Core.Security.IOrganization organization
            )
        {
            if (identifier is ResourcePathIdentifier rpi)
            {
                return resourcePathLoader.GetResourceProperties(rpi.Path, organization);
            }
            else if (identifier is ResourceIdIdentifier rii)
            {
                return guidResourceLoader.GetResourceProperties(rii.ResourceId);
            }
            return null;
        }


        #endregion Methods

    }

}
