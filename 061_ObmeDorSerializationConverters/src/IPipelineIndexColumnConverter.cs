namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts IPipelineIndexColumn to and from its serialization model SPipelineIndexColumn; implemented by <see cref="PipelineIndexColumnConverter"/>.
/// </summary>
public interface IPipelineIndexColumnConverter : ISerializationConverter<IPipelineIndexColumn, SPipelineIndexColumn>
{
}
