namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a step's unmapped columns to and from SUnmap; implemented by <see cref="UnmapTransformSettingsConverter"/>.
/// </summary>
public interface IUnmapTransformSettingsConverter : ISerializationConverter<UnmapTransformSettings, SUnmap>
{
}
