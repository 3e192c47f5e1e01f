/*
 * Read-only base view of a model resource: its model state, optional model server id and
 * reference, modified time, resource properties and module list.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources;

public interface IModelResourceBase : IResource, IPersistedObject
{
    Core.DomainModel.IModelState Data { get; }

    Guid? ModelServerId { get; }

    DateTime Modified { get; }

    ResourceReference<ModellerResource<ModelServers.IModelServer>>? ModelServerResourceReference { get; }

    GarmeFen.Core.Resources.ResourceProperties Properties { get; }

    IReadOnlyList<ModelModuleInfo> Modules { get; }
}
