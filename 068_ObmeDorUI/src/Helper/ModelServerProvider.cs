/*
 * Provides a model's configured server, resolved lazily on first access and then cached.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public class ModelServerProvider : IModelServerProvider
{
    private readonly Lazy<Maybe<IConfiguredModelServer>> _modelServer;

    public ModelServerProvider(IModelResourceBase modelResource, IConfiguredModelServerFactory modelServerFactory, IModelServerResourceResolver modelServerResourceResolver)
    {
        // Lazy's default mode runs this once even under concurrent first reads. When the resolver
        // finds no server resource, the factory is never called and the result is empty.
        _modelServer = new Lazy<Maybe<IConfiguredModelServer>>(() =>
        {
            var modelServerResource = modelServerResourceResolver.ResolveFor(modelResource);

            return modelServerResource.Select(modelServerFactory.Create);
        });
    }

    public Maybe<IConfiguredModelServer> ModelServer => _modelServer.Value;
}
