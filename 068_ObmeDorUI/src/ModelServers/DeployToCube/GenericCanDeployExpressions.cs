/*
 * Adapts a typed expression deployer to the plain ICanDeployExpressions interface. Each call casts
 * the given cube server to IHasCubeServerConnectionInfo<TConnectionInfo>. It then forwards that
 * connection info with the unchanged owner, MDX and script id.
 */
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.ModelServers.DeployToCube
{
    public class GenericCanDeployExpressions<TConnectionInfo> : ICanDeployExpressions
    {
        private readonly ICanDeployExpressions<TConnectionInfo> _canDeployExpressions;

        public GenericCanDeployExpressions(ICanDeployExpressions<TConnectionInfo> canDeployExpressions)
        {
            _canDeployExpressions = canDeployExpressions;
        }

        public void DeployExpressions(IConfiguredCubeServer cubeServer, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId)
        {
            _canDeployExpressions.DeployExpressions(ConnectionInfo(cubeServer), databaseOwner, mdx, scriptId);
        }

        /// <summary>
        /// Static and stateless, because the connection info always comes from the server argument.
        /// A server of another type makes this cast throw InvalidCastException.
        /// </summary>
        private static TConnectionInfo ConnectionInfo(IConfiguredCubeServer cubeServer)
        {
            return ((IHasCubeServerConnectionInfo<TConnectionInfo>)cubeServer).ConnectionInfo;
        }
    }
}
