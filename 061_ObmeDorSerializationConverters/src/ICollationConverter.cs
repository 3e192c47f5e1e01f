namespace ObmeDor.Serialization.Converters;

using ObmeDor.SerializationModel;
using ObmeDor.SqlGraph;

/// <summary>
/// Converts Collation to and from its serialization model SCollation; implemented by <see cref="CollationConverter"/>.
/// </summary>
public interface ICollationConverter : ISerializationConverter<Collation, SCollation>
{
}
