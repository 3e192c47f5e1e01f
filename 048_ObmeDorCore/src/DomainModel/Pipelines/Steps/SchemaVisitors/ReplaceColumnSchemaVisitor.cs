/*
 * Swaps the schema's existing column for a new definition of the column with the same id.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.SchemaVisitors;

public class ReplaceColumnSchemaVisitor : IUpdateSchemaVisitor
{
    internal readonly IColumn Column;

    public ReplaceColumnSchemaVisitor(IColumn column)
    {
        Column = column;
    }

    public void UpdateSchema(IMutablePipelineTableSchema schema)
    {
        // The key is the new column's own Id, so it replaces whichever column already has that id.
        schema.Replace(Column.Id, Column);
    }
}
