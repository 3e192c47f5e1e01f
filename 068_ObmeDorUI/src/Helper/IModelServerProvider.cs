/*
 * Exposes the configured model server wrapped in Maybe, so it may be absent.
 */
using Pelvazo.Collections;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Helper;

public interface IModelServerProvider {
    Maybe<IConfiguredModelServer> ModelServer { get; }
}
