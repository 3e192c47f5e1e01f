namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Provides unary string operator.
/// </summary>
public enum UnaryStringOperator
{
    /// <summary>
    /// Has value operator.
    /// </summary>
    HasValue,

    /// <summary>
    /// Is empty operator.
    /// </summary>
    IsEmpty,
}
