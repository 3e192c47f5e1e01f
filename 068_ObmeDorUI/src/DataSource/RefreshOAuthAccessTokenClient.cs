/*
 * Refreshes an OAuth access token through a data source proxy: the settings and refresh token
 * string are captured in a lambda that IDataSourceClient runs against
 * IRefreshOAuthAccessTokenProxy for the given connection within the supplied proxy timeout.
 */
namespace ObmeDor.UI.DataSource;

using Autofac.AttributeExtensions;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Proxies;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

[InstancePerLifetimeScope(As = [typeof(IRefreshOAuthAccessTokenClient)])]
public class RefreshOAuthAccessTokenClient : IRefreshOAuthAccessTokenClient
{
	private readonly IDataSourceClient _client;

	public RefreshOAuthAccessTokenClient(
		IDataSourceClient client)
	{
		_client = client;
	}

	/// <summary>
	/// In this document its caller is the remote branch of DataSourceClientOAuthRefresher, which
	/// converts the returned tokens and logs and rethrows any failure.
	/// </summary>
	public Task<OAuthTokens> Refresh(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection settingsDto, string refreshToken, TimeSpan proxyTimeout, CancellationToken cancellationToken)
		=> _client.Get<OAuthTokens, IRefreshOAuthAccessTokenProxy>(
			dataSource,
			(proxy, ct) => proxy.Refresh(settingsDto, refreshToken, ct),
			proxyTimeout,
			cancellationToken);
}
