using Autofac.AttributeExtensions;
using System.Runtime.CompilerServices;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.Warehouse.MsSqlServer;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts MsSqlServerServerConnectionSettingSummary to and from its serialization model SMsSqlServerConnectionInfo; implemented by MsSqlServerServerConnectionSettingSummaryConverter.
    /// </summary>
    public interface IMsSqlServerServerConnectionSettingSummaryConverter : ISerializationConverter<MsSqlServerServerConnectionSettingSummary, SMsSqlServerConnectionInfo>
    {
    }
}
