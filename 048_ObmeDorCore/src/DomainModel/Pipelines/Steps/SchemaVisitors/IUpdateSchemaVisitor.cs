/*
 * A single operation that changes a mutable pipeline table schema in place.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.SchemaVisitors;

public interface IUpdateSchemaVisitor
{
    void UpdateSchema(IMutablePipelineTableSchema schema);
}
