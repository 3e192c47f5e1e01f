using Autofac.AttributeExtensions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IMsSqlServerWarehouseServerState to and from its serialization model SMsSqlServerWarehouseServer; implemented by MsSqlServerWarehouseServerConverter.
    /// </summary>
    public interface IMsSqlServerWarehouseServerConverter : ISerializationConverter<IMsSqlServerWarehouseServerState, SMsSqlServerWarehouseServer>
    {
    }
}
