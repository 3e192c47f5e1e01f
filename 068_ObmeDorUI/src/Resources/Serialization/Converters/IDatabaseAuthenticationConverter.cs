using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts DatabaseAuthentication to and from its serialization model SDatabaseAuthentication; implemented by DatabaseAuthenticationConverter.
    /// </summary>
    public interface IDatabaseAuthenticationConverter : ISerializationConverter<DatabaseAuthentication, SDatabaseAuthentication>
    {
    }
}
