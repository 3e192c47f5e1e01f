/*
 * Turns a raw string that is either a guid or a path into a resource id or a readable resource.
 * Both methods reject null, then try Guid.TryParse first. A string that parses as a guid skips
 * path building. Any other string is combined with the fallback organization by the path factory
 * and handed to the organization path loader. In ResolvePath the guid branch returns the parsed
 * value directly with no lookup. In GetResourceForRead the guid branch reads through the user
 * resource service.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;
using Pelvazo.Localization;

namespace Pelvazo.Web.Core.Resources
{
    public class OptionalOrganizationResourcePathLoader : IOptionalOrganizationResourcePathLoader
    {
        public static IOptionalOrganizationResourcePathLoader Instance { set; get; }



        #region Fields

        private IOrganizationResourcePathFactory organizationResourcePathFactory;
        private IUserResourceService resourceService;
        private IOrganizationResourcePathLoader resourceLoader;

        #endregion Fields

        #region Constructors

        public OptionalOrganizationResourcePathLoader(
            IOrganizationResourcePathFactory organizationResourcePathFactory,
            IUserResourceService resourceService,
            IOrganizationResourcePathLoader resourceLoader
            )
        {
            this.organizationResourcePathFactory = organizationResourcePathFactory;
            this.resourceService = resourceService;
            this.resourceLoader = resourceLoader;
        }

        #endregion Constructors

        #region Methods
        public Guid? ResolvePath(
            string rawPath,
            IOrganization fallbackOrganization
            )
        {
            if (rawPath == null)
                throw new ArgumentNullException(nameof(rawPath));

            Guid g;
            // For example, "3f2504e0-4f89-11d3-9a0c-0305e82c3301" parses and returns at once,
            // while "docs/readme" fails to parse and falls through to path building.
            if (Guid.TryParse(rawPath, out g))
            {
                return g;
            }
            // fallbackOrganization is not validated here and reaches the factory exactly as given.
            var path = organizationResourcePathFactory.Build(
                rawPath,
                fallbackOrganization
                );
            return resourceLoader.ResolvePath(path);
        }

        public Resource GetResourceForRead(
            string rawPath,
            IOrganization fallbackOrganization
            )
        {
            if (rawPath == null)
                throw new ArgumentNullException(nameof(rawPath));

            Guid g;
            if (Guid.TryParse(rawPath, out g))
            {
                // On this branch fallbackOrganization is ignored, because the guid alone
                // identifies the resource.
                return resourceService.GetResourceForRead(g);
            }
            var path = organizationResourcePathFactory.Build(
                rawPath,
                fallbackOrganization
                );
            return resourceLoader.GetResourceForRead(path);
        }
        #endregion Methods
    }
}
