/*
 * Converts table ids in both directions: the common schema SourceTableId to the process API
 * TableId, and back.
 */
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceTableIdConverter
{
    TableId ToSerializationModel(global::Pelvazo.DataSource.Api.Common.Schema.SourceTableId tableId);
    global::Pelvazo.DataSource.Api.Common.Schema.SourceTableId FromSerializationModel(TableId sourceTable);
}
