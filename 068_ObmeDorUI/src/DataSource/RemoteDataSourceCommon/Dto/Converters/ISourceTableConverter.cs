/*
 * Converts a process API source table DTO into an ISourceTable.
 */
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceTableConverter
{
    ISourceTable FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceTable sourceTable);
}
