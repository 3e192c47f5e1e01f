/*
 * Supplies an Entra access token for an Azure SQL connection by asking the injected OAuth token
 * provider for fresh tokens under the connection's token id.
 */
using System;
using System.Threading;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;

namespace ObmeDor.Warehouse.AzureSql
{
    [NoAutomaticRegistration]
    public class AccessTokenProvider : IAccessTokenProvider
    {
        private readonly IAnalysisServicesOAuthTokenProvider _oAuthTokenProvider;

        public AccessTokenProvider(IAnalysisServicesOAuthTokenProvider oAuthTokenProvider)
        {
            _oAuthTokenProvider = oAuthTokenProvider;
        }

        public string GetAccessToken(AzureSqlServerConnectionInfo connectionInfo)
        {
            // A connection with no token id has not been authenticated, so this throws rather than
            // passing a null id to the token provider.
            var accessTokenId = connectionInfo.AccessTokenId ?? throw new InvalidOperationException("Tried to get an access token for an Azure SQL Server connection that has not been authenticated");
            // Blocks the caller until the token arrives, with no way to cancel, because
            // GetAccessToken is synchronous.
            return _oAuthTokenProvider.FreshTokens(accessTokenId, CancellationToken.None).GetAwaiter().GetResult().AccessToken.ToString();
        }
    }
}
