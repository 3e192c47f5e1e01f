namespace ObmeDor.Serialization.Converters.TransformSettings;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts CalculationTransformSettings to and from its serialization model SStepOperationGroup; implemented by <see cref="CalculationTransformSettingsConverter"/>.
/// </summary>
public interface ICalculationTransformSettingsConverter : ISerializationConverter<CalculationTransformSettings, SStepOperationGroup>
{
}
