namespace ObmeDor.Serialization.Converters;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts VirtualTableId to and from its serialization model STableId; implemented by <see cref="NamedTableIdConverter"/>.
/// </summary>
public interface INamedTableIdConverter : ISerializationConverter<VirtualTableId, STableId>
{
}
