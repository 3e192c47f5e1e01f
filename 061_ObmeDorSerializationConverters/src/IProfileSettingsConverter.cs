namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ProfileSettings to and from its serialization model SProfileSettings; implemented by <see cref="ProfileSettingsConverter"/>.
/// </summary>
public interface IProfileSettingsConverter : ISerializationConverter<ProfileSettings, SProfileSettings>
{
}
