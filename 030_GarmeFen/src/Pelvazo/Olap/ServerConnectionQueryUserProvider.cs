/*
 * Names the account a server connection logs in with, used when no per-user override applies.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;

namespace Pelvazo.Olap
{
    [SingleInstance(As = new[] { typeof(IServerConnectionQueryUserProvider) })]
    public class ServerConnectionQueryUserProvider : IServerConnectionQueryUserProvider
    {
        private IApplicationPoolUser applicationPoolUser;

        public ServerConnectionQueryUserProvider(IApplicationPoolUser applicationPoolUser)
        {
            this.applicationPoolUser = applicationPoolUser;
        }

        public QueryUser ConnectingUser(IServerConnectionInfo serverConnectionInfo)
        {
            // Application-pool connections use the pool's user name, and impersonated connections
            // use the configured credentials' user name. Any other login type gets a QueryUser
            // with an empty name.
            switch (serverConnectionInfo.ConnectAsAccount)
            {
                case AnalysisServicesLoginType.ApplicationPool:
                    return new QueryUser(applicationPoolUser.UserName);
                case AnalysisServicesLoginType.Impersonation:
                    return new QueryUser(serverConnectionInfo.ImpersonationCredentials.UserName);
                default:
                    return new QueryUser(string.Empty);
            }
        }
    }
}
