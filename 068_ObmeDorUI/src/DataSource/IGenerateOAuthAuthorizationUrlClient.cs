/*
 * Declares an asynchronous, cancellable request for an OAuth authorization URL through a data
 * source proxy. It takes the settings, a redirect URL, a state string, an optional code verifier
 * and a proxy timeout.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IGenerateOAuthAuthorizationUrlClient
{
    Task<string> GetAuthorizationUrl(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, string redirectUrl, string state, string? codeVerifier, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
