/*
 * Resolves the effective query user and custom-data user info for a server connection, and whether
 * to override the connecting user.
 */
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    public interface IEffectiveQueryUserProvider
    {
        QueryUser QueryUser(IServerConnectionInfo serverConnectionInfo);

        bool ShouldOverrideConnectingUser(IServerConnectionInfo serverConnectionInfo);

        CubeCustomDataUserInfo CubeCustomDataUserInfo(IServerConnectionInfo serverConnectionInfo);

        bool QueryAsSupport();
    }
}
