/*
 * Maps the process API source attribute display type to the domain analytics display type.
 */
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceAttributeDisplayTypeConverter
{
    SourceAttributeDisplayType FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceAttributeDisplayType serializationModel);
}
