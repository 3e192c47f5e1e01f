namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Represents settings for an incremental load.
/// </summary>
public interface IIncrementalLoadSettings
{
    /// <summary>
    /// True when rows deleted at the source are also removed during an incremental load.
    /// </summary>
    bool SynchronizesDeletes { get; }
}
