/*
 * Sends an MDX string, tagged with a script id, to a configured cube server.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public interface ICanDeployExpressions
    {
        void DeployExpressions(IConfiguredCubeServer cubeServer, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId);
    }
}
