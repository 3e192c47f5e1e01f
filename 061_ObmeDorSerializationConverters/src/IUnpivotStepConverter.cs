namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;
using ObmeDor.Serialization.Converters.TransformSettings;

/// <summary>
/// Converts UnpivotStepState to and from its serialization model SUnpivotStep; implemented by <see cref="UnpivotStepConverter"/>.
/// </summary>
public interface IUnpivotStepConverter : ISerializationConverter<UnpivotStepState, SUnpivotStep>
{
}
