/*
 * Gathers a data source's settings, its optional gateway id and its tables with columns. It also
 * inherits a cache scope, OAuth token ids and stored file access.
 */
using GarmeFen.Core.OAuthTokens;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.Core.Source;

public interface IDataSourceHostProxyContext : ICacheScope, IDataSourceOAuthTokens, IStoredFileProvider
{
    IDataSourceSettingCollection Settings { get; }
    Maybe<DataGatewayId> DataGatewayId { get; }
    TableAndColumns[] GetTablesAndColumns();
}
