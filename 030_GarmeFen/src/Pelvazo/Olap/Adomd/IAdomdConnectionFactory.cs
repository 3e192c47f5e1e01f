/*
 * Gets a pooled ADOMD connection context for a cube connection, and refreshes pools by database
 * connection info.
 */
using Microsoft.AnalysisServices.AdomdClient;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Pooling;

namespace Pelvazo.Olap.Adomd
{
    public interface IAdomdConnectionFactory
    {
        IPooledResourceContext<AdomdConnection> GetConnectionContext(ICubeConnectionInfo connectionInfo);
        void RefreshPool(IDatabaseConnectionInfo connectionInfo);
    }
}
