namespace ObmeDor.Serialization.Converters.Core;

using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts SourceTableId to and from its serialization model STableId; implemented by <see cref="NamedSourceTableIdConverter"/>.
/// </summary>
public interface INamedSourceTableIdConverter : ISerializationConverter<SourceTableId, STableId>
{
}
