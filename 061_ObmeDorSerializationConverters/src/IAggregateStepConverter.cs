namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Serialization.Converters.TransformSettings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts AggregateStepState to and from its serialization model SAggregateStep; implemented by <see cref="AggregateStepConverter"/>.
/// </summary>
public interface IAggregateStepConverter : ISerializationConverter<AggregateStepState, SAggregateStep>
{
}
