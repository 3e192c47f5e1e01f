/*
 * Serves guid-keyed resource reads and property lookups by forwarding each call unchanged to the
 * injected contextual resource service, adding no checks or translation of its own.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// Autofac registers this class as IGuidResourceLoader, with a new instance created for each
    /// dependency that resolves it.
    /// </summary>
    [InstancePerDependency(As = new Type[] { typeof(IGuidResourceLoader) })]
    public class GuidResourceLoader : IGuidResourceLoader
    {
        #region Constructors

        private IContextualResourceService resourceService;

        public GuidResourceLoader(
            IContextualResourceService resourceService
            )
        {
            this.resourceService = resourceService;
        }

        #endregion Constructors

        #region Methods

        public Resource GetResourceForRead(Guid identifier)
        {
            return resourceService.GetResourceForRead(identifier);
        }

        public ResourceProperties GetResourceProperties(Guid identifier)
        {
            return resourceService.GetResourceProperties(identifier);
        }

        #endregion Methods
    }

}
