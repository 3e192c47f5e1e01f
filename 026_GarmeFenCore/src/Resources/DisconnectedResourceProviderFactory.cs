/*
 * Supplies disconnected resource providers, registered as a single instance under
 * IDisconnectedResourceProviderFactory, each wrapping the given resource set.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Resources;

[SingleInstance(As = new[] { typeof(IDisconnectedResourceProviderFactory) })]
public class DisconnectedResourceProviderFactory : IDisconnectedResourceProviderFactory
{
    public IDisconnectedResourceProvider Create(DisconnectedResourceSet resourceSet) =>
        new DisconnectedResourceProvider(resourceSet);
}
