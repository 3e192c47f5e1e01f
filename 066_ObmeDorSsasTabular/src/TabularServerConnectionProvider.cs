/*
 * Supplies Tabular server connections and authentication facts for one fixed set of connection
 * info. It delegates connection creation to the factory and derives Azure and Entra ID decisions
 * from the runtime type of the connection info and from the security configuration.
 */
using GarmeFen.Core.OAuthTokens;
using GarmeFen.Core.Security;
using ObmeDor.Ssas.Common;
using Microsoft.AnalysisServices.Tabular;

namespace ObmeDor.Ssas.Tabular
{
    public class TabularServerConnectionProvider : ITabularServerConnectionProvider
    {
        private readonly IAnalysisServicesServerConnectionInfo connectionInfo;
        private readonly ITabularServerConnectionFactory connectionFactory;
        private readonly ISecurityConfiguration securityConfiguration;

        public TabularServerConnectionProvider(IAnalysisServicesServerConnectionInfo connectionInfo, 
            ITabularServerConnectionFactory connectionFactory,
            ISecurityConfiguration securityConfiguration)
        {
            this.connectionInfo = connectionInfo;
            this.connectionFactory = connectionFactory;
            this.securityConfiguration = securityConfiguration;
        }

        /// <summary>
        /// Each call goes to the factory; TabularCubeCommandExecutor calls this at most once per
        /// instance through its Lazy and disposes the result.
        /// </summary>
        public Server CreateTabularServerConnection()
        {
            return connectionFactory.Create(connectionInfo);
        }

        public bool IsUsingEntraAuth()
        {
            // True when an Azure connection overrides application authentication, or otherwise
            // when the configured protocol is EntraId.
            return IsOverridingAppAuthentication() || securityConfiguration.AuthenticationProtocol == AuthenticationProtocol.EntraId;
        }

        public OAuthTokenId GetOauthTokenId()
        {
            // Null for connection info that is not the Azure kind.
            return (connectionInfo as IAzureAnalysisServicesServerConnectionInfo)?.AccessTokenReference;
        }

        public bool DeployingToAzure()
        {
            return connectionInfo is IAzureAnalysisServicesServerConnectionInfo;
        }

        public bool IsOverridingAppAuthentication()
        {
            // Connection info that is not the Azure kind always yields false.
            return connectionInfo is IAzureAnalysisServicesServerConnectionInfo && ((IAzureAnalysisServicesServerConnectionInfo)connectionInfo).OverrideAppAuthentication;
        }
    }
}
