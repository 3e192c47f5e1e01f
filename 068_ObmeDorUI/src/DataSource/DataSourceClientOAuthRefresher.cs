/*
 * Refreshes OAuth tokens for a data source connection, either building and sending the refresh
 * request in-process or handing it to a remote proxy call when the connection carries a data
 * gateway id. Both paths convert the proxy's token result into NewOAuthTokens with
 * FromDataSourceApi, log any failure as a warning and rethrow it. The resulting tokens then pass
 * through the refresh-token validator, whose result is what callers receive.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSource.Api.Common.OAuth;
using ObmeDor.Core.DataSources.OAuth;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.OAuth;
using Pelvazo.Threading.Tasks;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;
using RefreshToken = GarmeFen.Core.OAuthTokens.RefreshToken;

[InstancePerLifetimeScope(As = [typeof(IDataSourceClientOAuthRefresher)])]
public class DataSourceClientOAuthRefresher : IDataSourceClientOAuthRefresher
{
	private readonly IOAuthTokenRefresher _oAuthTokenRefresher;
	private readonly IBuildOAuthTokenRequestsClient _buildOAuthTokenRequestsClient;
	private readonly IRefreshOAuthAccessTokenClient _refreshOAuthAccessTokenClient;
	private readonly Serilog.ILogger _logger;
	private readonly IDataSourceRefreshTokenValidator _refreshTokenValidator;

	public DataSourceClientOAuthRefresher(
		IOAuthTokenRefresher oAuthTokenRefresher,
		IBuildOAuthTokenRequestsClient buildOAuthTokenRequestsClient,
		IRefreshOAuthAccessTokenClient refreshOAuthAccessTokenClient,
		Serilog.ILogger logger,
		IDataSourceRefreshTokenValidator refreshTokenValidator)
	{
		_oAuthTokenRefresher = oAuthTokenRefresher;
		_buildOAuthTokenRequestsClient = buildOAuthTokenRequestsClient;
		_refreshOAuthAccessTokenClient = refreshOAuthAccessTokenClient;
		_logger = logger;
		_refreshTokenValidator = refreshTokenValidator;
	}

	public async Task<OAuthTokens> GetRefreshedTokens(OAuthDatasourceConnectionInfo connectionInfo, DataSourceSettingCollection settings, RefreshToken refreshToken, CancellationToken cancellationToken)
	{
		// The connection counts as cloud when DataGatewayId holds any element, so an empty id
		// routes the request to the local path.
		var isCloudDataSource = connectionInfo.DataGatewayId.Any();
		NewOAuthTokens tokens;
		if (isCloudDataSource)
		{
			// We have a cloud DS, we cannot directly access the network
			// so we must use the remote procedure method
			tokens = await RemoteRefreshTokens(connectionInfo, settings, refreshToken, cancellationToken).ConfigureAwait(false);
		}
		else
		{
			// We have a local DS and therefore we can execute the request locally
			tokens = await LocalRefreshTokens(connectionInfo, settings, refreshToken, cancellationToken).ConfigureAwait(false);
		}

		// The validator receives both the newly obtained tokens and the refresh token that was
		// sent, so the returned OAuthTokens come from it rather than straight from either refresh
		// path.
		return _refreshTokenValidator.GetValidRefreshToken(tokens, refreshToken);
	}

	private async Task<NewOAuthTokens> LocalRefreshTokens(IDataSourceProxyConnectionInfo connectionInfo, DataSourceSettingCollection settings, RefreshToken refreshToken, CancellationToken cancellationToken)
	{
		try
		{
			_logger.Debug("Refreshing OAuth token locally");
			// The request is built with the same five-minute span that the remote path passes as
			// its timeout.
			var refreshRequest = await _buildOAuthTokenRequestsClient.BuildRefreshRequest(connectionInfo, settings, refreshToken, TimeSpan.FromMinutes(5), cancellationToken).ConfigureAwait(false);
			// The refresher's result is converted with FromDataSourceApi so that both branches
			// return the same NewOAuthTokens shape.
			return (await _oAuthTokenRefresher.Refresh(refreshRequest, cancellationToken)).FromDataSourceApi();
		}
		catch (Exception e)
		{
			// A bare throw rethrows the original exception with its stack trace, and
			// GetRefreshedTokens does not catch it, so it reaches the caller after being logged
			// here.
			_logger.Warning(e, "Failed to refresh OAuth token locally");
			throw;
		}
	}

	private async Task<NewOAuthTokens> RemoteRefreshTokens(IDataSourceProxyConnectionInfo connectionInfo, DataSourceSettingCollection settings, RefreshToken refreshToken, CancellationToken cancellationToken)
	{
		try
		{
			_logger.Debug("Refreshing OAuth token using remote procedure");
			// Select maps the task's result before it is awaited, and the await sits inside the
			// try, so failures from the proxy call are also logged before being rethrown.
			return await _refreshOAuthAccessTokenClient.Refresh(connectionInfo, settings, refreshToken, TimeSpan.FromMinutes(5), cancellationToken)
				.Select(tokens => tokens.FromDataSourceApi())
				.ConfigureAwait(false);
		}
		catch (Exception e)
		{
			_logger.Warning(e, "Failed to refresh OAuth token using remote procedure");
			throw;
		}
	}
}
