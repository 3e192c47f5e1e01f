/*
 * Runs the UI side of a data source's OAuth flow: building the authorization URL, exchanging a
 * code for plain or named tokens, and refreshing tokens. Each operation first turns the token
 * context into an OAuthDatasourceConnectionInfo and converts the resource's settings to their
 * serialization model. It then hands both to a proxy client with a fixed five-minute proxy
 * timeout, or to the refresher. Token exchanges map the data-source API tokens back into
 * OAuthTokens, and wrap the authorizing user in a Maybe holding only its display name. The class
 * holds no state beyond its injected collaborators.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource.OAuth;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Pelvazo.Time;
using OAuthUser = GarmeFen.Core.OAuthTokens.OAuthUser;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

namespace ObmeDor.UI.DataSource
{
    /// <summary>
    /// A new instance is created for each dependency resolution; the injected clients carry their
    /// own Autofac lifetimes.
    /// </summary>
    [InstancePerDependency]
    public class DataSourceOAuthAuthenticator : IDataSourceOAuthAuthenticator
    {
        private IGenerateOAuthAuthorizationUrlClient generateAuthorizationUrlClient;
        private ICreateOAuthTokensClient createOAuthAccessTokenClient;
        private ICreateNamedOAuthTokensClient createNamedOAuthAccessTokenClient;
        private IDataSourceSettingsCollectionConverter settingsCollectionConverter;
        private IDataSourceSupportsDataGatewaysJudge shouldUseDataGatewayJudge;
        private IDataSourceClientOAuthRefresher dataSourceClientOAuthRefresher;

        public DataSourceOAuthAuthenticator(
            IGenerateOAuthAuthorizationUrlClient generateAuthorizationUrlClient,
            ICreateOAuthTokensClient createOAuthAccessTokenClient,
            ICreateNamedOAuthTokensClient createNamedOAuthAccessTokenClient,
            IDataSourceSettingsCollectionConverter settingsCollectionConverter,
            IDataSourceSupportsDataGatewaysJudge shouldUseDataGatewayJudge,
            IDataSourceClientOAuthRefresher dataSourceClientOAuthRefresher)
        {
            this.generateAuthorizationUrlClient = generateAuthorizationUrlClient;
            this.createOAuthAccessTokenClient = createOAuthAccessTokenClient;
            this.createNamedOAuthAccessTokenClient = createNamedOAuthAccessTokenClient;
            this.settingsCollectionConverter = settingsCollectionConverter;
            this.shouldUseDataGatewayJudge = shouldUseDataGatewayJudge;
            this.dataSourceClientOAuthRefresher = dataSourceClientOAuthRefresher;
        }

        /// <summary>
        /// Exchanges an authorization code for tokens. Both the settings and the connection info
        /// come from the same context, so the data source sees the settings currently on the
        /// resource.
        /// </summary>
        public async Task<OAuthAccessResponse> Authenticate(
            OAuthTokenContext context,
            string authorizationCode,
            string redirectUrl,
            string codeVerifier,
            CancellationToken cancellationToken)
        {
            // The five-minute value is the proxy timeout passed down to IDataSourceClient.Get; the
            // caller's cancellationToken is forwarded alongside it.
            var token = await createOAuthAccessTokenClient.GetAccessToken(
                    GetConnectionInfo(context),
                    settingsCollectionConverter.ToSerializationModel(context.Resource.Data.Settings),
                    authorizationCode,
                    redirectUrl,
                    codeVerifier,
                    TimeSpan.FromMinutes(5),
                    cancellationToken)
                .ConfigureAwait(false);

            // FromDataSourceApi converts the wire tokens. Their access and refresh tokens, expiry
            // seconds and received time are then copied field by field into a GarmeFen
            // OAuthTokens.
            var tokens = token.Tokens.FromDataSourceApi();

            return new OAuthAccessResponse(
                tokens: new OAuthTokens(tokens.AccessToken, tokens.AccessTokenExpiresInSeconds, tokens.RefreshToken, tokens.RefreshTokenExpiresInSeconds, tokens.ReceivedTime),
                authorizingUser: token.AuthorizingUser.Maybe().Select(user => new OAuthUser(user.DisplayName)));
        }

        /// <summary>
        /// Like Authenticate, but extraParameters are forwarded to the proxy. The result also
        /// carries the name the data source assigned to the token, taken from TokenName beside the
        /// nested Token.
        /// </summary>
        public async Task<(OAuthTokens Tokens, string TokenName, Maybe<OAuthUser> AuthorizingUser)> AuthenticateNamedToken(
            OAuthTokenContext context,
            string authorizationCode,
            string redirectUrl,
            IDictionary<string, string> extraParameters,
            string codeVerifier,
            CancellationToken cancellationToken)
        {
            // Settings are converted once and reused, since the exchange needs them only as the
            // serialization DTO.
            var dataSourceSettingsDto = settingsCollectionConverter.ToSerializationModel(context.Resource.Data.Settings);

            var token = await createNamedOAuthAccessTokenClient
                .GetAccessToken(GetConnectionInfo(context), dataSourceSettingsDto, authorizationCode, extraParameters, redirectUrl, codeVerifier, TimeSpan.FromMinutes(5), cancellationToken)
                .ConfigureAwait(false);

            // For named tokens the token data sits one level deeper, under Token, both for the
            // tokens and for AuthorizingUser.
            var tokens = token.Token.Tokens.FromDataSourceApi();

            return (
                Tokens: new OAuthTokens(tokens.AccessToken, tokens.AccessTokenExpiresInSeconds, tokens.RefreshToken, tokens.RefreshTokenExpiresInSeconds, tokens.ReceivedTime),
                token.TokenName,
                AuthorizingUser: token.Token.AuthorizingUser.Maybe().Select(user => new OAuthUser(user.DisplayName)));
        }

        /// <summary>
        /// Builds the URL the user is sent to. state and codeVerifier are passed through so the
        /// data source can embed them; the later code exchange must supply the same verifier.
        /// </summary>
        public Task<string> GetAuthorizationUrl(
            OAuthTokenContext context,
            string redirectUrl,
            string state,
            string codeVerifier,
            CancellationToken cancellationToken)
        {
            var newSettingCollection = settingsCollectionConverter.ToSerializationModel(context.Resource.Data.Settings);

            return generateAuthorizationUrlClient.GetAuthorizationUrl(
                GetConnectionInfo(context),
                newSettingCollection,
                redirectUrl,
                state,
                codeVerifier,
                TimeSpan.FromMinutes(5),
                cancellationToken);
        }

        /// <summary>
        /// Refreshing goes through IDataSourceClientOAuthRefresher rather than a proxy client here,
        /// and no timeout is set at this level.
        /// </summary>
        public async Task<OAuthTokens> Refresh(OAuthTokenContext context, RefreshToken refreshToken, CancellationToken cancellationToken)
        {
            var connectionInfo = GetConnectionInfo(context);

            // Settings are read from the built connection info rather than from
            // context.Resource.Data.Settings as the other methods do.
            var settings = settingsCollectionConverter.ToSerializationModel(connectionInfo.Settings);

            return await dataSourceClientOAuthRefresher.GetRefreshedTokens(connectionInfo, settings, refreshToken, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Each call builds a fresh connection info from the context and the gateway judge; nothing
        /// is cached between calls.
        /// </summary>
        private OAuthDatasourceConnectionInfo GetConnectionInfo(OAuthTokenContext context) => new(
            context,
            shouldUseDataGatewayJudge);
    }
}
