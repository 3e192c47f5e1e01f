/*
 * Declares conversion of source table ids plus their configured data source into the
 * DataSourceTables serialization model. It also converts tracking-delete tables back into a
 * read-only list of DeleteTrackingTable.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSource;

public interface IDeleteTrackingTableConverter
{
    DataSourceTables ToSerializationModel(IEnumerable<SourceTableId> sourceTables, IConfiguredDataSource dataSource);
    IReadOnlyList<DeleteTrackingTable> FromSerializationModel(DataSourceTrackingDeleteTables dataSourceTrackingDeleteTables);
}
