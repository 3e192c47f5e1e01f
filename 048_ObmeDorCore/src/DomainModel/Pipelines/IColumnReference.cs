/*
 * Points at a column by id, display name and database name, and resolves it against a pipeline
 * table schema to obtain the actual column.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IColumnReference
{
    DisplayName Name { get; }
    DatabaseName DatabaseName { get; }
    ColumnId ColumnId { get; }
    IColumn Resolve(IPipelineTableSchema schema);
}
