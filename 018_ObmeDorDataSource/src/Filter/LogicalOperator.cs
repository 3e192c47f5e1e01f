namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Provides logical operator.
/// </summary>
public enum LogicalOperator
{
    /// <summary>
    /// AND logical operator.
    /// </summary>
    And,

    /// <summary>
    /// OR logical operator.
    /// </summary>
    Or,
}
