namespace ObmeDor.Serialization.Converters;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SerializationModel;

/// <summary>
/// The step and loader converters that hold their schema as the interface save it through the schema converter,
/// which converts the concrete PipelineTableSchema (what the other converters cast it to before the call).
/// </summary>
public static class PipelineTableSchemaConverterExtensions
{
    public static SPipelineTableSchema ToSerializationModel(this IPipelineTableSchemaConverter converter, IPipelineTableSchema schema) =>
        converter.ToSerializationModel((PipelineTableSchema)schema);
}
