/*
 * Maps a ColumnId to its final column name, and returns an int count for a ColumnId within a given
 * pipeline table schema.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Step
{
    public interface ISchemaColumnNameLookup
    {
        string GetFinalColumnName(ColumnId columnId);

        int GetColumnCount(IPipelineTableSchema schema, ColumnId columnId);
    }
}
