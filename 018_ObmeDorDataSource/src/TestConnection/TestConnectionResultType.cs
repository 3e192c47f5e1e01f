namespace ObmeDor.DataSource.TestConnection;

/// <summary>
/// Indicates test connection result severity.
/// </summary>
public enum TestConnectionResultType
{
    /// <summary>
    /// Failed.
    /// </summary>
    Failed,

    /// <summary>
    /// Warning.
    /// </summary>
    Warning,

    /// <summary>
    /// Success.
    /// </summary>
    Success,
}
