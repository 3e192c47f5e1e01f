using GarmeFen.Core.Resources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources;

/// <summary>
/// Persist-handler for resources that require a cube connection. Updates the connection
/// captions of the resource before it is persisted.
/// </summary>
public abstract class RequiresACubeConnectionResourcePersistHandler<T>
  : IResourcePersistHandler<T>
  where T : Resource, IRequiresACubeConnection
{
  /// <inheritdoc />
  public void HandlePersist(T resource) =>
    RequiresACubeConnection.UpdateConnectionCaptions(resource);
}
