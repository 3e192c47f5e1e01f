using ObmeDor.Core.Actions;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.ModelServers;
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IByoAzureSqlWarehouseServerState to and from its serialization model SByoAzureSqlWarehouseServer; implemented by ByoAzureSqlWarehouseServerConverter.
    /// </summary>
    public interface IByoAzureSqlWarehouseServerConverter : ISerializationConverter<IByoAzureSqlWarehouseServerState, SByoAzureSqlWarehouseServer>
    {
    }
}
