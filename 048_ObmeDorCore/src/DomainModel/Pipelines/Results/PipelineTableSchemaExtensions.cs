/*
 * Helpers that compare two schemas by column id and resolve a pipeline's key column ids into
 * columns. The cube keys come from the pipeline's analytics settings and the warehouse keys from
 * the pipeline itself. Either set is resolved against the pipeline's own schema, or against one
 * the caller passes in.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Results;

public static class PipelineTableSchemaExtensions
{
    public static IEnumerable<IColumn> NotIn(this IPipelineTableSchema schema, IPipelineTableSchema otherSchema)
    {
        // Deferred query: a column counts as missing when the other schema's indexer gives null
        // for its id.
        return schema.Columns.Where(column => otherSchema[column.Id] == null);
    }

    public static IReadOnlyList<IColumn> CubeKeyColumns(this IPipeline pipeline)
    {
        return pipeline.CubeKeyColumns(pipeline.Schema);
    }

    public static IReadOnlyList<IColumn> CubeKeyColumns(this IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        return GetColumns(pipelineSchema, pipeline.Analytics.Keys);
    }

    public static IReadOnlyList<IColumn> WarehouseKeyColumns(this IPipeline pipeline)
    {
        return pipeline.WarehouseKeyColumns(pipeline.Schema);
    }

    public static IReadOnlyList<IColumn> WarehouseKeyColumns(this IPipeline pipeline, IPipelineTableSchema pipelineSchema)
    {
        return GetColumns(pipelineSchema, pipeline.Keys);
    }

    private static IReadOnlyList<IColumn> GetColumns(IPipelineTableSchema schema, IEnumerable<ColumnId> columnIds)
    {
        // Keeps the order of the key ids and silently drops ids that the schema does not contain,
        // so the result can be shorter than the key list.
        return columnIds.Select(k => schema[k]).NotNull().ToList();
    }
}
