/*
 * Gives an existing column a new id by cloning it with the new id and putting the clone in the old
 * column's place.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.SchemaVisitors;

internal class UpdateColumnIdVisitor : IUpdateSchemaVisitor
{
    internal readonly ColumnId ColumnId;
    internal readonly ColumnId NewColumnId;

    public UpdateColumnIdVisitor(ColumnId columnId, ColumnId newColumnId)
    {
        ColumnId = columnId;
        NewColumnId = newColumnId;
    }

    public void UpdateSchema(IMutablePipelineTableSchema schema)
    {
        // If the schema has no column under the old id, the update does nothing instead of
        // failing.
        var column = schema[ColumnId];
        if (column == null)
        {
            return;
        }

        var newColumn = column.CloneWithNewId(NewColumnId);

        schema.Replace(ColumnId, newColumn);
    }
}
