/*
 * Supplies this module's client-facing texts from its resource manager. It is registered as one
 * shared instance, and each enumeration yields a new provider.
 */
using System.Collections.Generic;
using System.Resources;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using Pelvazo.Web.Core;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Modules
{
    [SingleInstance(As = new[] { typeof(IClientTextProvider) })]
    public class DynamicsNavClientTextProvider : IClientTextProvider
    {
        public IEnumerable<ITextCollectionProvider> TextCollectionProviders
        {
            get
            {
                yield return new ResourceManagerTextCollectionProvider(DynamicsNavText.ResourceManager);
            }
        }
    }
}
