/*
 * Chooses the token provider for an Azure SQL server connection. Only Entra authentication gets a
 * provider backed by the shared OAuth token provider. Every other method gets one that returns no
 * token, so the connection depends on the credentials in its connection string.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Warehouse.AzureSql
{
    /// <summary>
    /// One shared factory is registered; it holds no per-connection state, and each call builds a
    /// new provider.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAccessTokenProviderFactory) })]
    public class AccessTokenProviderFactory : IAccessTokenProviderFactory
    {
        private readonly IAnalysisServicesOAuthTokenProvider _oAuthTokenProvider;

        public AccessTokenProviderFactory(IAnalysisServicesOAuthTokenProvider oAuthTokenProvider)
        {
            _oAuthTokenProvider = oAuthTokenProvider;
        }

        public IAccessTokenProvider CreateAccessTokenProvider(AzureSqlServerConnectionInfo connectionInfo)
        {
            if (connectionInfo.Authentication != AzureSqlAuthentication.Entra)
            {
                return new NoAccessTokenProvider();
            }
            else
            {
                return new AccessTokenProvider(_oAuthTokenProvider);
            }
        }
    }
}
