/*
 * Clears a data source's OAuth state. When the latest metadata reports token revocation support,
 * each cached token not yet revoked is revoked at the provider: a separate client builds the
 * revocation request from connection info, serialized settings and both tokens, then it is
 * converted to an HttpRequestMessage and sent. Only a success status marks the token revoked in
 * the repository, while a failed status is just logged. Finally the data source's token list is
 * emptied, all inside the validation runner.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;
using HttpMethod = Pelvazo.DataSource.Api.Common.Dto.HttpMethod;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;

namespace ObmeDor.UI.Commands.DataSource;

[UsedInTypeScript]
public class ClearDataSourceOAuthStateCommand : IAsyncCommand
{
  private readonly IValidationRunner validationRunner;
  private readonly DataSourceResource dataSourceResource;
  private readonly ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider;
  private readonly IBuildOAuthTokenRequestsClient buildOAuthTokenRequestsClient;
  private readonly IDataSourceSupportsDataGatewaysJudge dataSourceSupportsDataGatewaysJudge;
  private readonly IDataSourceSettingsCollectionConverter settingsCollectionConverter;
  private readonly ICachingOAuthTokensRepository cachingOAuthTokensRepository;
  private readonly ILogger logger;
  private readonly IHttpClientFactory httpClientFactory;

  public ClearDataSourceOAuthStateCommand(
    IValidationRunner validationRunner,
    DataSourceResource dataSourceResource,
    ILatestDataSourceMetadataProvider latestDataSourceMetadataProvider,
    IBuildOAuthTokenRequestsClient buildOAuthTokenRequestsClient,
    IDataSourceSupportsDataGatewaysJudge dataSourceSupportsDataGatewaysJudge,
    IDataSourceSettingsCollectionConverter settingsCollectionConverter,
    ICachingOAuthTokensRepository cachingOAuthTokensRepository,
    ILogger logger,
    IHttpClientFactory httpClientFactory)
  {
    this.validationRunner = validationRunner;
    this.dataSourceResource = dataSourceResource;
    this.latestDataSourceMetadataProvider = latestDataSourceMetadataProvider;
    this.buildOAuthTokenRequestsClient = buildOAuthTokenRequestsClient;
    this.dataSourceSupportsDataGatewaysJudge = dataSourceSupportsDataGatewaysJudge;
    this.settingsCollectionConverter = settingsCollectionConverter;
    this.cachingOAuthTokensRepository = cachingOAuthTokensRepository;
    this.logger = logger;
    this.httpClientFactory = httpClientFactory;
  }

  public async Task Execute() => await validationRunner.RunAndValidateAsync(DoExecute);

  private async Task DoExecute()
  {
    var metadata = await latestDataSourceMetadataProvider.GetMetadataAsync(dataSourceResource.Data.PackageId, CancellationToken.None);

    // Revocation is attempted only when the interactive OAuth options report revocation support.
    // Otherwise the tokens are dropped from the list without contacting the provider.
    if (metadata.Capabilities.InteractiveOAuthOptions.Select(o => o.SupportsTokenRevocation).Or(false))
    {
      foreach (var tokenId in dataSourceResource.Data.OAuthTokens)
      {
        var tokens = cachingOAuthTokensRepository.GetOAuthTokens(tokenId);

        // Tokens already revoked are skipped, so the provider is not asked again for them.
        if (tokens.Revoked)
          continue;

        // Tokens are revoked one after another. An exception while building or sending stops the
        // loop, and then the token list below is not cleared.
        var revocationRequest = await GetRevocationRequest(metadata, tokens.Tokens, CancellationToken.None);
        await ExecuteRevocation(revocationRequest, tokenId, CancellationToken.None);
      }
    }

    // The list is replaced even when some revocations returned a non-success status, so those
    // tokens are no longer referenced by the data source.
    dataSourceResource.Data.OAuthTokens = new List<OAuthTokenId>();
  }

  private async Task<OAuthHttpRequest> GetRevocationRequest(IDataSourceMetadataModel metadata, OAuthTokens tokens, CancellationToken cancellationToken)
  {
    // Connection info combines the data source and its metadata with the gateway-support judge,
    // and the settings are converted to their serialization model for the request builder.
    var connectionInfo = new OAuthDatasourceConnectionInfo(new OAuthTokenContext(dataSourceResource, metadata), dataSourceSupportsDataGatewaysJudge);

    var settings = settingsCollectionConverter.ToSerializationModel(dataSourceResource.Data.Settings);

    return await buildOAuthTokenRequestsClient.BuildRevokeRequest(connectionInfo, settings, tokens.RefreshToken, tokens.AccessToken, TimeSpan.FromMinutes(5), cancellationToken);
  }

  private async Task ExecuteRevocation(OAuthHttpRequest revocationRequest, OAuthTokenId tokenId, CancellationToken cancellationToken)
  {
    // The body is sent as UTF-8 bytes. Every header is offered to both the request and the content
    // headers with TryAddWithoutValidation, so a name that one collection does not accept is
    // refused there without throwing.
    var request = new HttpRequestMessage(ConvertMethod(revocationRequest), revocationRequest.Url) { Content = new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(revocationRequest.Body)) };

    revocationRequest.Headers.ForEach(h => request.Headers.TryAddWithoutValidation(h.Key, h.Value));
    revocationRequest.Headers.ForEach(h => request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value));

    using var httpClient = httpClientFactory.CreateClient();
    var result = await httpClient.SendAsync(request, cancellationToken);

    // On failure the status code is attached to the warning, and the token is not marked revoked.
    if (!result.IsSuccessStatusCode)
      logger.ForContext("Status", result.StatusCode).Warning("OAuth token revocation failed for data source {Resource}", dataSourceResource.Name.Value);
    else
    {
      logger.Information("OAuth token revoked for data source {Resource}", dataSourceResource.Name.Value);

      cachingOAuthTokensRepository.RevokeToken(tokenId);
    }
  }

  /// <summary>
  /// Maps the data source API method enum to System.Net.Http methods. Any other value throws
  /// ArgumentOutOfRangeException, which aborts the whole clear before the token list is emptied.
  /// </summary>
  private static System.Net.Http.HttpMethod ConvertMethod(OAuthHttpRequest revocationRequest) =>
    revocationRequest.HttpMethod switch
    {
      HttpMethod.Get => System.Net.Http.HttpMethod.Get,
      HttpMethod.Post => System.Net.Http.HttpMethod.Post,
      HttpMethod.Delete => System.Net.Http.HttpMethod.Delete,
      HttpMethod.Put => System.Net.Http.HttpMethod.Put,
      _ => throw new ArgumentOutOfRangeException()
    };
}
