namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PreviewSettings to and from its serialization model SPreviewSettings; implemented by <see cref="PreviewSettingsConverter"/>.
/// </summary>
public interface IPreviewSettingsConverter : ISerializationConverter<PreviewSettings, SPreviewSettings>
{
}
