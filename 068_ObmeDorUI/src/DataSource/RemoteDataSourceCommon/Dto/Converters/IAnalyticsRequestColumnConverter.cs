/*
 * Converts a domain analytics request column into the process API DTO; both types are named
 * AnalyticsRequestColumn, so each is written in full with global::.
 */
using Pelvazo.DataSourceProcess.Api.Dto;
using ObmeDor.DataSource;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters;

public interface IAnalyticsRequestColumnConverter
{
    global::Pelvazo.DataSourceProcess.Api.Dto.AnalyticsRequestColumn ToSerializationModel(global::ObmeDor.DataSource.AnalyticsRequestColumn requestColumn);
}
