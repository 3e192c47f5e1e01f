/*
 * Exchanges an OAuth authorization code for a data-source resource's tokens, records them, and
 * tells the view. AuthenticateAndUpdateTokens loads the latest metadata for the resource's
 * package. It continues only when that metadata has interactive OAuth options, and otherwise it
 * just logs a warning. RequestAccessAndUpdateState takes the named-token or singleton path
 * according to those options, using the code verifier stored for the token id. It then stamps the
 * current instant and a JSON snapshot of the resource's settings into UserAuthorizedTokens and
 * passes them to AddTokensToDataSource. Last, a granted event carrying the user's name and
 * authorization time goes to the view.
 */
using ObmeDor.UI.Helper;
using Pelvazo.DataSourceProcess.Api.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using NodaTime;
using Serilog;
using GarmeFen.Core.OAuthTokens;
using OAuthUser = GarmeFen.Core.OAuthTokens.OAuthUser;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.DataSource.Proxy;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Models;
using ObmeDor.UI.Controllers;

namespace ObmeDor.UI.DataSource;

[InstancePerDependency]
public partial class OAuthTokensResourceUpdater : IOAuthTokensResourceUpdater
{
    private readonly ILogger                              _logger;
    private readonly IDataSourceOAuthAuthenticator        _dataSourceOAuthAuthenticator;
    /// <summary>
    /// Supplies the redirect URL that both code-exchange paths send along with the authorization
    /// code.
    /// </summary>
    private readonly ApiServiceEndPoints                  _apiServiceEndPoints;
    /// <summary>
    /// Provides the authorization instant stored with the tokens and later shown to the user as
    /// AuthorizedTime.
    /// </summary>
    private readonly IClock                               _clock;
    private readonly IViewStateMessageSender              _viewStateMessageSender;
    private readonly ILatestDataSourceMetadataProvider    _dataSourceMetadataProvider;
    /// <summary>
    /// Only read here, to fetch the code verifier saved under the token id before the exchange.
    /// </summary>
    private readonly ICachingOAuthTokensRepository        _oAuthTokensRepository;
    private readonly IDataSourceSettingCollectionSerializationConverter _dataSourceSettingCollectionSerializationConverter;

    public OAuthTokensResourceUpdater(
        ILogger logger,
        IDataSourceOAuthAuthenticator dataSourceOAuthAuthenticator,
        ApiServiceEndPoints apiServiceEndPoints,
        IClock clock,
        IViewStateMessageSender viewStateMessageSender,
        ILatestDataSourceMetadataProvider dataSourceMetadataProvider,
        ICachingOAuthTokensRepository oAuthTokensRepository,
        IDataSourceSettingCollectionSerializationConverter dataSourceSettingCollectionSerializationConverter)
    {
        _logger = logger;
        _dataSourceOAuthAuthenticator = dataSourceOAuthAuthenticator;
        _apiServiceEndPoints = apiServiceEndPoints;
        _clock = clock;
        _viewStateMessageSender = viewStateMessageSender;
        _dataSourceMetadataProvider = dataSourceMetadataProvider;
        _oAuthTokensRepository = oAuthTokensRepository;
        _dataSourceSettingCollectionSerializationConverter = dataSourceSettingCollectionSerializationConverter;
    }

    public async Task AuthenticateAndUpdateTokens(
        string authorizationCode,
        IDataSourceResource dataSourceResource,
        Dictionary<string, string> extraParameters,
        OAuthTokenId tokenId,
        CancellationToken cancellationToken)
    {
        // Metadata is looked up by the resource's package id, so the token options come from the
        // latest package metadata.
        var metadata = await _dataSourceMetadataProvider.GetMetadataAsync(
            dataSourceResource.Data.PackageId,
            cancellationToken
        ).ConfigureAwait(false);

        // The first delegate runs with the interactive OAuth options when they exist. The second
        // delegate only logs, so a package without them returns without any tokens being requested
        // or stored.
        await metadata.Capabilities.InteractiveOAuthOptions.DoAsync(async o =>
            {
                var tokens = await RequestAccessAndUpdateState(
                    authorizationCode,
                    new OAuthTokenContext(dataSourceResource, metadata),
                    o.Version,
                    o.UsesMultipleTokens,
                    extraParameters,
                    tokenId,
                    cancellationToken
                ).ConfigureAwait(false);

                // DisplayName stays null when the provider returned no user. The Instant is
                // converted to a UTC DateTime for the view model.
                var userViewModel = new InteractiveAuthUserViewModel
                {
                    DisplayName = tokens.User.OrNull()?.DisplayName,
                    AuthorizedTime = tokens.AuthorizedTime.ToDateTimeUtc()
                };

                // The event is keyed by the resource id so the view can match it to the data
                // source that was authorized.
                _viewStateMessageSender.SendEvent(
                    new DataSourceOAuthTokensGrantedEvent(dataSourceResource.Id, userViewModel)
                );
            }, () =>
            {
                _logger.Warning("Tried to authenticate a data source that does not support interactive OAuth");
                return Task.CompletedTask;
            }
        ).ConfigureAwait(false);
    }

    private async Task<UserAuthorizedTokens> RequestAccessAndUpdateState(
        string authorizationCode,
        OAuthTokenContext context,
        System.Version version,
        bool usesMultipleTokens,
        IDictionary<string, string> extraParameters,
        OAuthTokenId tokenId,
        CancellationToken cancellationToken)
    {
        var dataSourceResource = context.Resource;
        // The verifier must be read before the exchange because both authenticator calls send it
        // with the authorization code.
        var codeVerifier = _oAuthTokensRepository.GetCodeVerifier(tokenId);

        // Both branches yield the same tuple shape. Named tokens carry the name the authenticator
        // returns, while single-token sources always get the fixed SingletonToken name.
        var (tokens, name, user) = await (usesMultipleTokens
            ? _dataSourceOAuthAuthenticator.AuthenticateNamedToken(
                context,
                authorizationCode,
                _apiServiceEndPoints.OAuthLoginRedirectUrl(),
                extraParameters,
                codeVerifier,
                cancellationToken
            )
            : AuthenticateSingletonTokens(authorizationCode, context, codeVerifier, cancellationToken)
        ).ConfigureAwait(false);

        (usesMultipleTokens ? _logger.ForContext("TokenName", name) : _logger)
            .Information("Authenticated new OAuth token for {Resource}", dataSourceResource.Name.DefaultCultureValue);

        // The resource's settings are serialized to persisted JSON, which keeps a copy of the
        // connection state as it stood when the tokens were granted.
        var dataSourceConnectionStateJson = dataSourceResource.Data.Settings
            .Let(_dataSourceSettingCollectionSerializationConverter.ToSerializationModel)
            .PelvazoToPersistedJson();
        var userAuthorizedTokens = new UserAuthorizedTokens(tokens, user, _clock.GetCurrentInstant(), dataSourceConnectionStateJson, version);

        // The tokens are stored under the resolved name and token id before the method returns, so
        // the caller's granted event only follows a completed update.
        AddTokensToDataSource(dataSourceResource, userAuthorizedTokens, name, tokenId);

        return userAuthorizedTokens;
    }

    private async Task<(GarmeFen.Core.OAuthTokens.OAuthTokens tokens, string name, Maybe<OAuthUser> user)> AuthenticateSingletonTokens(
        string authorizationCode,
        OAuthTokenContext context,
        string codeVerifier,
        CancellationToken cancellationToken)
    {
        var response = await _dataSourceOAuthAuthenticator.Authenticate(
                context,
                authorizationCode,
                _apiServiceEndPoints.OAuthLoginRedirectUrl(),
                codeVerifier,
                cancellationToken
            )
            .ConfigureAwait(false);

        // The fixed name gives single-token sources one well-known slot, while the user comes
        // straight from the response and may be empty.
        return (response.Tokens, OAuthAccessTokenStoreProxy.SingletonToken, response.User);
    }
}
