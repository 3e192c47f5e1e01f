namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts InitialPassThroughStepState to and from its serialization model SInitialPassThroughStep; implemented by <see cref="InitialPassThroughStepConverter"/>.
/// </summary>
public interface IInitialPassThroughStepConverter : ISerializationConverter<InitialPassThroughStepState, SInitialPassThroughStep>
{
}
