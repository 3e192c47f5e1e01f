using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AzureSqlServerConnectionSettingSummary to and from its serialization model SAzureSqlConnectionSettingsSummary; implemented by AzureSqlServerConnectionSettingSummaryConverter.
    /// </summary>
    public interface IAzureSqlServerConnectionSettingSummaryConverter : ISerializationConverter<AzureSqlServerConnectionSettingSummary, SAzureSqlConnectionSettingsSummary>
    {
    }
}
