namespace ObmeDor.DataSource;

/// <summary>
/// The processor architecture.
/// </summary>
public enum ProcessorArchitecture
{
    /// <summary>
    /// X86 architecture.
    /// </summary>
    X86,

    /// <summary>
    /// X64 architecture.
    /// </summary>
    X64,

    /// <summary>
    /// Either architecture (what a data source that could not be found reports; 068's NullDataSource).
    /// </summary>
    Anycpu,
}
