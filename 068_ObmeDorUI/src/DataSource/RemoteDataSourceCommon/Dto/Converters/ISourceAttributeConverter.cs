/*
 * Converts a process API source attribute DTO into the domain SourceAttribute.
 */
using ObmeDor.DataSource.Analytics;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceAttributeConverter
{
    SourceAttribute FromSerializationModel(Pelvazo.DataSourceProcess.Api.Dto.SourceAttribute sourceAttribute);
}
