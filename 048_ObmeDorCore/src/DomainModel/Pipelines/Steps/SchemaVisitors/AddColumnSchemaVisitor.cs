/*
 * Wraps one column so that, when a schema update is applied, it adds that column to the mutable
 * pipeline table schema it is given.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.SchemaVisitors;

public class AddColumnSchemaVisitor : IUpdateSchemaVisitor
{
    internal readonly IColumn Column;

    public AddColumnSchemaVisitor(IColumn column)
    {
        // A null column is rejected here, at construction, rather than later when the schema is
        // updated.
        Column = column ?? throw new ArgumentNullException(nameof(column));
    }

    public void UpdateSchema(IMutablePipelineTableSchema schema)
    {
        schema.Add(Column);
    }
}
