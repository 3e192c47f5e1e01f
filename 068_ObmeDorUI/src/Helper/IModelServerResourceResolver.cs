/*
 * Declares resolving the model server resource for a model resource, with a Maybe result that may
 * be empty.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IModelServerResourceResolver {
    Maybe<ModellerResource<ModelServers.IModelServer>> ResolveFor(IModelResourceBase modelResource);
}
