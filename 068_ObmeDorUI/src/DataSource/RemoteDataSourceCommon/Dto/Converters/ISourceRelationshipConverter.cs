/*
 * Converts a process API relationship DTO into a domain SourceRelationship.
 */
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceRelationshipConverter
{
    SourceRelationship FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceRelationship relationship);
}
