/*
 * Key set that also names one primary key column id.
 */
namespace ObmeDor.Core.DomainModel.Pipelines
{
using ObmeDor.Core.Relational;

public interface IKeyColumns : IKeys
{
    ColumnId PrimaryKeyColumnId { get; }
}
}
