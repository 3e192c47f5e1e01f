/*
 * Converts a process API source analytics DTO into the domain SourceAnalytics.
 */
using ObmeDor.DataSource.Analytics;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface ISourceAnalyticsConverter
{
    SourceAnalytics FromSerializationModel(global::Pelvazo.DataSourceProcess.Api.Dto.SourceAnalytics sourceAnalytics);
}
