/*
 * Maps a domain analytics request column to the process API DTO by copying its Name and IsKey
 * flag. It keeps no state, and one shared instance is registered.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Dto;

namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    [SingleInstance(As = new[] { typeof(IAnalyticsRequestColumnConverter)})]
    public class AnalyticsRequestColumnConverter : IAnalyticsRequestColumnConverter
    {
        public AnalyticsRequestColumn ToSerializationModel(ObmeDor.DataSource.AnalyticsRequestColumn requestColumn)
        {
            return new AnalyticsRequestColumn
            {
                Name = requestColumn.Name,
                IsKey = requestColumn.IsKey
            };
        }
    }
}
