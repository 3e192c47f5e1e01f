/*
 * Declares an asynchronous, cancellable refresh that turns a RefreshToken, the connection info and
 * the data source settings into new OAuthTokens.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.OAuthTokens;
using Pelvazo.DataSource.Api.Common.Dto;
using OAuthTokens = GarmeFen.Core.OAuthTokens.OAuthTokens;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceClientOAuthRefresher
{
    Task<OAuthTokens> GetRefreshedTokens(OAuthDatasourceConnectionInfo connectionInfo, DataSourceSettingCollection settings, RefreshToken refreshToken, CancellationToken cancellationToken);
}
