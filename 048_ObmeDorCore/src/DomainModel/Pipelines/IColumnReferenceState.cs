/*
 * Holds a column reference's id and names as plain data, without the Resolve method of
 * IColumnReference.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IColumnReferenceState
{
    ColumnId ColumnId { get; }
    DisplayName Name { get; }
    DatabaseName DatabaseName { get; }
}
