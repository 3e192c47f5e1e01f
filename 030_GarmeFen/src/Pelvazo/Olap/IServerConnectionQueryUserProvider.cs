/*
 * Returns the connecting query user for a server connection.
 */
using GarmeFen.Core.Resources.DataSources;

namespace Pelvazo.Olap
{
    public interface IServerConnectionQueryUserProvider
    {
        QueryUser ConnectingUser(IServerConnectionInfo serverConnectionInfo);
    }
}
