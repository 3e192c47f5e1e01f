/*
 * Gets pooled server contexts for a database connection, one for the user and one for the system,
 * and refreshes pools.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Pooling;

namespace Pelvazo.Olap.Adomd
{
    public interface IAmoConnectionFactory
    {        
        IPooledResourceContext<ASServer> GetServerContextForUser(IDatabaseConnectionInfo connectionInfo);        
        IPooledResourceContext<ASServer> GetServerContextForSystem(IDatabaseConnectionInfo databaseConnectionInfo);
        void RefreshPool(IDatabaseConnectionInfo connectionInfo);
    }
}
