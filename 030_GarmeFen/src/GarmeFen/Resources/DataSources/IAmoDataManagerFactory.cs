/*
 * Makes an AMO data manager for one database connection.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Amo;

namespace GarmeFen.Resources.DataSources
{
    public interface IAmoDataManagerFactory
    {
        IAmoDataManager Create(IDatabaseConnectionInfo connectionInfo);
    }
}
