/*
 * Maps an input pipeline table schema to the schema a streaming transform outputs.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    public interface IStreamSchemaTransform
    {
        IPipelineTableSchema StreamGenerateSchema(IPipelineTableSchema input);
    }
}
