/*
 * Asynchronously looks up the delete tracking tables for the given source tables of a configured
 * data source, applying setting overrides. It returns them as a read-only list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.Core.Source;

public interface IDeleteTrackingTablesProvider
{
    Task<IReadOnlyList<DeleteTrackingTable>> GetDeleteTrackingTables(IEnumerable<SourceTableId> sourceTables, IConfiguredDataSource dataSource, IDataSourceSettingOverrides settingsOverrides, CancellationToken cancellationToken);
}
