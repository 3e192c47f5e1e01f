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
}
