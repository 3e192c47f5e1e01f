/*
 * Persisted query-part container that needs a cube connection and has a default deploy action.
 */
using GarmeFen.Core.Persistence;

namespace Pelvazo.Query.Connections
{
    public interface IDeployableToCube : IRequiresACubeConnection, IQueryPartContainer, IPersistedObject
    {
        DeployAction DefaultDeployAction { get; set; }
    }
}
