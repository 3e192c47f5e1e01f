namespace ObmeDor.Serialization.Converters;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PipelineErrorMode to and from its serialization model SPipelineErrorMode; implemented by <see cref="PipelineErrorModeConverter"/>.
/// </summary>
public interface IPipelineErrorModeConverter : ISerializationConverter<PipelineErrorMode, SPipelineErrorMode>
{
}
