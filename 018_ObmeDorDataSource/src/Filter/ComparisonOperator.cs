namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Provides comparison operator.
/// </summary>
public enum ComparisonOperator
{
    /// <summary>
    /// Equal.
    /// </summary>
    Equal,

    /// <summary>
    /// Greater than.
    /// </summary>
    GreaterThan,

    /// <summary>
    /// Greater than or equal.
    /// </summary>
    GreaterThanOrEqual,

    /// <summary>
    /// Less than.
    /// </summary>
    LessThan,

    /// <summary>
    /// Less than or equal.
    /// </summary>
    LessThanOrEqual,
}
