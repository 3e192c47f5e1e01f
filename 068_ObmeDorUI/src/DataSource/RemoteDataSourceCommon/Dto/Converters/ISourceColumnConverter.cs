/*
 * Converts one process API source column DTO into a domain SourceColumn.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceColumnConverter
{
    SourceColumn FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceColumn sourceColumn);
}
