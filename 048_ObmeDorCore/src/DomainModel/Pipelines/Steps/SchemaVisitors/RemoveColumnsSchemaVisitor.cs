/*
 * Removes a set of columns, identified by their ids, from a mutable pipeline table schema when the
 * update is applied.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.SchemaVisitors;

internal class
    RemoveColumnsSchemaVisitor : IUpdateSchemaVisitor
{
    internal readonly IEnumerable<ColumnId> ColumnIds;

    public RemoveColumnsSchemaVisitor(IEnumerable<ColumnId> columnIds)
    {
        ColumnIds = columnIds;
    }

    public void UpdateSchema(IMutablePipelineTableSchema schema)
    {
        // Each id is passed to schema.Remove in the order the sequence yields it.
        ColumnIds.ForEach(schema.Remove);
    }
}
