/*
 * Records a column's display name, id and database name as last known values.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILastKnownColumnState
{
    DisplayName Name { get; }
    ColumnId ColumnId { get; }
    DatabaseName DatabaseName { get; }
}
