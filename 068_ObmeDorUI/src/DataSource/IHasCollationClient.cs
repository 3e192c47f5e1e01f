/*
 * Declares an asynchronous, cancellable request for a SourceCollation through a data source proxy,
 * using the data source settings and bounded by a proxy timeout.
 */
using System.Threading;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Dto;
using Pelvazo.DataSourceProcess.Api.Dto.Collations;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasCollationClient
{
    Task<SourceCollation> GetCollation(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, System.TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
