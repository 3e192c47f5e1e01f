namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a step's filter to and from SFilterSettings; implemented by <see cref="FilterSettingsConverter"/>.
/// </summary>
public interface IFilterSettingsConverter : ISerializationConverter<FilterSettings, SFilterSettings>
{
}
