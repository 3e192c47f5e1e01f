using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.Collections;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts AzureSqlAuthentication to and from its serialization model SAzureSqlAuthentication; implemented by AzureSqlAuthenticationConverter.
    /// </summary>
    public interface IAzureSqlAuthenticationConverter : ISerializationConverter<AzureSqlAuthentication, SAzureSqlAuthentication>
    {
    }
}
