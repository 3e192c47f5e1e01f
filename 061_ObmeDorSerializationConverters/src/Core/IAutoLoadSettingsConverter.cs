namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a data-source loader's AutoLoadSettings to and from SAutoLoadSettings; implemented by
/// <see cref="AutoLoadSettingsConverter"/>.
/// </summary>
public interface IAutoLoadSettingsConverter : ISerializationConverter<AutoLoadSettings, SAutoLoadSettings>
{
}
