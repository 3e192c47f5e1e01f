namespace ObmeDor.Serialization.Converters;

using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts PipelineTableSchema to and from its serialization model SPipelineTableSchema; implemented by <see cref="PipelineTableSchemaConverter"/>.
/// </summary>
public interface IPipelineTableSchemaConverter : ISerializationConverter<PipelineTableSchema, SPipelineTableSchema>
{
}
