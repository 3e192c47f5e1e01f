/*
 * Returns an ADOMD data manager for a given cube connection.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap.Adomd
{
    public interface IAdomdDataManagerFactory
    {
        IAdomdDataManager GetAdomdDataManager(ICubeConnectionInfo connection);
    }
}
