namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.IncrementalLoad;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IncrementalLoadTimestampColumnSettings to and from its serialization model STimestampIncrementalLoadSettings; implemented by <see cref="IncrementalLoadTimestampColumnSettingsConverter"/>.
/// </summary>
public interface IIncrementalLoadTimestampColumnSettingsConverter : ISerializationConverter<IncrementalLoadTimestampColumnSettings, STimestampIncrementalLoadSettings>
{
}
