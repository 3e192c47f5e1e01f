/*
 * Builds an ADOMD connection pool for a cube connection from given minimum and maximum pooled item
 * counts.
 */
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Pooling;

namespace Pelvazo.Olap.Adomd
{    
    public interface IAdomdConnectionPoolFactory
    {
        IResourcePool<AdomdConnection> GetConnectionPool(
            ICubeConnectionInfo connectionInfo, 
            int minPooledItems,
            int maxPooledItems);
    }
}
