/*
 * Builds system and user connection strings and a cube security string. Both user-side methods
 * default useConnectionUserCubeSecurity to false.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface IASConnectionStringBuilder
    {
        string SystemConnectionString(ISimpleServerConnectionInfo serverConnectionInfo);

        string UserConnectionString(
            IDatabaseConnectionInfo databaseConnectionInfo,
            bool useConnectionUserCubeSecurity = false);

        string CubeSecurityString(
            IDatabaseConnectionInfo connectionInfo,
            bool useConnectionUserCubeSecurity = false);
    }
}
