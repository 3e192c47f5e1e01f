namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IStepState to and from its serialization model SStep; implemented by <see cref="StepConverterDispatcher"/>.
/// </summary>
public interface IStepConverterDispatcher : ISerializationConverter<IStepState, SStep>
{
}
