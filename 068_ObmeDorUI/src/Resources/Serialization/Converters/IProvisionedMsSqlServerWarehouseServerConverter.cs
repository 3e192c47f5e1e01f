using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IProvisionedMsSqlServerWarehouseServerState to and from its serialization model SProvisionedMsSqlServerWarehouseServer; implemented by ProvisionedMsSqlServerWarehouseServerConverter.
    /// </summary>
    public interface IProvisionedMsSqlServerWarehouseServerConverter : ISerializationConverter<IProvisionedMsSqlServerWarehouseServerState, SProvisionedMsSqlServerWarehouseServer>
    {
    }
}
