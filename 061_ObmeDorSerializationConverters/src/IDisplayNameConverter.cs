namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel;

/// <summary>
/// Converts DisplayName to and from its serialization model string; implemented by <see cref="DisplayNameConverter"/>.
/// </summary>
public interface IDisplayNameConverter : ISerializationConverter<DisplayName, string>
{
}
