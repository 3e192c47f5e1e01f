/*
 * A persisted resource that exposes a model server as its data.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources;

public interface IModelServerResource : IResource, IPersistedObject
{
    ModelServers.IModelServer Data { get; }
}
