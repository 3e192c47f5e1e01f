namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts InitialMappingStepState to and from its serialization model SInitialMappingStep; implemented by <see cref="InitialMappingStepConverter"/>.
/// </summary>
public interface IInitialMappingStepConverter : ISerializationConverter<InitialMappingStepState, SInitialMappingStep>
{
}
