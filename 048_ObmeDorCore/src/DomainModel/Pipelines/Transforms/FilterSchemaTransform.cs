/*
 * Returns the input schema object unchanged, adding or removing no columns.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

public class FilterSchemaTransform : ISchemaTransform
{
    public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
    {
        return inputSchema;
    }
}
