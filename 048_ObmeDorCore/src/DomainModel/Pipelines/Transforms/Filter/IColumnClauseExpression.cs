namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    /// <summary>
    /// LHS column.
    /// </summary>
    /// <typeparam name="TColumnReference">The column reference type.</typeparam>
    public interface IColumnClauseExpression<out TColumnReference> : IClauseExpression
        where TColumnReference : IColumnReference
    {
        TColumnReference Column { get; }
    }
}
