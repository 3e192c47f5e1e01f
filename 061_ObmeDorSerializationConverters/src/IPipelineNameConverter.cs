namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IPipelineName to and from its serialization model SPipelineName; implemented by <see cref="PipelineNameConverter"/>.
/// </summary>
public interface IPipelineNameConverter : ISerializationConverter<IPipelineName, SPipelineName>
{
}
