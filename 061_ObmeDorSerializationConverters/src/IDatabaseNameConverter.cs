namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;

/// <summary>
/// Converts DatabaseName to and from its serialization model string; implemented by <see cref="DatabaseNameConverter"/>.
/// </summary>
public interface IDatabaseNameConverter : ISerializationConverter<DatabaseName, string>
{
}
