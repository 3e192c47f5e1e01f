using Autofac.AttributeExtensions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IWarehouseServerState to and from its serialization model SWarehouseServer; implemented by WarehouseServerConverter.
    /// </summary>
    public interface IWarehouseServerConverter : ISerializationConverter<IWarehouseServerState, SWarehouseServer>
    {
    }
}
