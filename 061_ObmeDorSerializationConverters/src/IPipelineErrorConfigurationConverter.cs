namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PipelineErrorConfiguration to and from its serialization model SPipelineErrorConfiguration; implemented by <see cref="PipelineErrorConfigurationConverter"/>.
/// </summary>
public interface IPipelineErrorConfigurationConverter : ISerializationConverter<PipelineErrorConfiguration, SPipelineErrorConfiguration>
{
}
