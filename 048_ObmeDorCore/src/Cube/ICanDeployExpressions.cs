using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Cube
{
    /// <summary>
    /// Deploys an MDX expression script under the given script id to one kind of cube server, given
    /// that server's connection info (GenericCanDeployExpressions passes the configured server's).
    /// </summary>
    public interface ICanDeployExpressions<in TConnectionInfo>
    {
        void DeployExpressions(TConnectionInfo connectionInfo, IReadOnlyDatabaseOwner databaseOwner, string mdx, string scriptId);
    }
}
