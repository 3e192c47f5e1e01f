namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a step's lookup settings to and from its second operation group; implemented by
/// <see cref="LookupTransformSettingsConverter"/>.
/// </summary>
public interface ILookupTransformSettingsConverter : ISerializationConverter<LookupTransformSettings, SStepOperationGroup>
{
}
