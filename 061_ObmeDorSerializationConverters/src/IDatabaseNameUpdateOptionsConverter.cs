namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Relational;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts DatabaseNameUpdateOptions to and from its serialization model SDatabaseNameUpdateOptions; implemented by <see cref="DatabaseNameUpdateOptionsConverter"/>.
/// </summary>
public interface IDatabaseNameUpdateOptionsConverter : ISerializationConverter<DatabaseNameUpdateOptions, SDatabaseNameUpdateOptions>
{
}
