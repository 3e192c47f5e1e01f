namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
    /// <summary>
    /// One side of a filter or relationship clause: a column, a literal or a parameter.
    /// </summary>
    public interface IClauseExpression
    {
    }

    /// <summary>
    /// The value side of a filter clause (a column, a literal or a parameter).
    /// </summary>
    public interface IFilterClauseExpression : IClauseExpression
    {
    }

    /// <summary>
    /// The foreign key side of a flexible relationship clause: a column of the pipeline, a literal or
    /// a parameter.
    /// </summary>
    public interface IFlexibleRelationshipForeignKeyClauseExpression : IClauseExpression
    {
    }

    /// <summary>
    /// The primary key side of a flexible relationship clause once hydrated: a column of the related
    /// pipeline, a literal or a parameter.
    /// </summary>
    public interface IFlexibleRelationshipPrimaryKeyClauseExpression : IClauseExpression
    {
    }

    /// <summary>
    /// The stored form of the primary key side of a flexible relationship clause.
    /// </summary>
    public interface IFlexibleRelationshipPrimaryKeyClauseExpressionState
    {
    }
}
