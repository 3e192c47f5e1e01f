using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;

/// <summary>
/// The constructor the column expressions call: the column the expression refers to.
/// </summary>
public abstract partial class ColumnClauseExpression<TColumnReference>
{
    protected ColumnClauseExpression(TColumnReference column) => Column = column;
}
