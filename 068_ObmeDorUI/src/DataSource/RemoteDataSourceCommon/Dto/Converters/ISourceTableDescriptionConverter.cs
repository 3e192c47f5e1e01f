/*
 * Converts a process API table description DTO into a domain SourceTableDescription.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceTableDescriptionConverter
{
    SourceTableDescription FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceTableDescription sourceTableDescription);
}
