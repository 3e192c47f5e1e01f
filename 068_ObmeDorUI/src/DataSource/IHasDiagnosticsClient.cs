/*
 * Reads diagnostics from a data source over its proxy connection with the given settings DTO and
 * proxy timeout; the Diagnostic alias selects the process API DTO over any other type of that
 * name.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;
using Pelvazo.DataSourceProcess.Api.Dto;
using Diagnostic = Pelvazo.DataSourceProcess.Api.Dto.Diagnostic;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IHasDiagnosticsClient
{
    Task<IReadOnlyList<Diagnostic>> GetDiagnostics(IDataSourceProxyConnectionInfo dataSource, DataSourceSettingCollection dataSourceSettingsDto, TimeSpan proxyTimeout, CancellationToken cancellationToken);
}
