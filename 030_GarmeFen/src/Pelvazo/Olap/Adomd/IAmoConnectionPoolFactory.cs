/*
 * Builds a server pool for a database connection from a cube-security flag and minimum and maximum
 * pooled counts.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Pooling;

namespace Pelvazo.Olap.Adomd
{
    public interface IAmoConnectionPoolFactory
    {
        IResourcePool<ASServer> GetConnectionPool(
            IDatabaseConnectionInfo connectionInfo,
            bool useConnectionUserCubeSecurity,
            int minPooledItems,
            int maxPooledItems);
    }
}
