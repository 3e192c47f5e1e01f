namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts an unpivot step's UnpivotSettings to and from SUnpivotSettings; implemented by
/// <see cref="UnpivotSettingsConverter"/>.
/// </summary>
public interface IUnpivotSettingsConverter : ISerializationConverter<UnpivotSettings, SUnpivotSettings>
{
}
