/*
 * Shared base holding the column reference for every column-kind clause operand.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

public abstract partial class ColumnClauseExpression<TColumnReference> : IColumnClauseExpression<TColumnReference>
    where TColumnReference : IColumnReference
{
    public TColumnReference Column { get; set; }
}
