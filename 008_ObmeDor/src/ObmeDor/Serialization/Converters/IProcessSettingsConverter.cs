namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.Source;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts ProcessSettings to and from its serialization model SProcessSettings; implemented by <see cref="ProcessSettingsConverter"/>.
/// </summary>
public interface IProcessSettingsConverter : ISerializationConverter<ProcessSettings, SProcessSettings>
{
}
