/*
 * Returns whether a connection can be shared and its sharing key, both from the connection info
 * and a cube-security flag.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap.Adomd
{
    public interface IConnectionSharingHelper
    {
        bool CanShare(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity);
        string SharingKey(IDatabaseConnectionInfo connectionInfo, bool useConnectionUserCubeSecurity);
    }
}
