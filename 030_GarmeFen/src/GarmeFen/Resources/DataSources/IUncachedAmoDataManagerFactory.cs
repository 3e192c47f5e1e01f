/*
 * Creates an IAmoDataManager for the given database connection info.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.DataSources
{
    public interface IUncachedAmoDataManagerFactory
    {
        IAmoDataManager Create(IDatabaseConnectionInfo connectionInfo);
    }
}
