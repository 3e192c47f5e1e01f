/*
 * Deploys no expressions: the cube server, database owner, MDX text and script id are accepted and
 * ignored.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.ModelServers.DeployToCube;

namespace ObmeDor.UI.ModelServers
{
    public class CannotDeployExpressions : ICanDeployExpressions
    {
        public void DeployExpressions(IConfiguredCubeServer cubeServer, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId)
        {
        }
    }
}
