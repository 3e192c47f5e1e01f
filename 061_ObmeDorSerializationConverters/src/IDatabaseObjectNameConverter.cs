namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IDatabaseObjectName to and from its serialization model SDatabaseObjectName; implemented by <see cref="DatabaseObjectNameConverter"/>.
/// </summary>
public interface IDatabaseObjectNameConverter : ISerializationConverter<IDatabaseObjectName, SDatabaseObjectName>
{
}
