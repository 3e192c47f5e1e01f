using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IProvisionedAzureSqlWarehouseServerState to and from its serialization model SProvisionedAzureSqlWarehouseServer; implemented by ProvisionedAzureSqlWarehouseServerConverter.
    /// </summary>
    public interface IProvisionedAzureSqlWarehouseServerConverter : ISerializationConverter<IProvisionedAzureSqlWarehouseServerState, SProvisionedAzureSqlWarehouseServer>
    {
    }
}
