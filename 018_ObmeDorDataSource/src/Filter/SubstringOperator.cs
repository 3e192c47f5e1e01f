namespace ObmeDor.DataSource.Filter;

/// <summary>
/// Provides substring operator.
/// </summary>
public enum SubstringOperator
{
    /// <summary>
    /// Contains operator.
    /// </summary>
    Contains,

    /// <summary>
    /// Starts with operator.
    /// </summary>
    StartsWith,

    /// <summary>
    /// Ends with operator.
    /// </summary>
    EndsWith,
}
