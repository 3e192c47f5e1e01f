namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
///     Represents the settings for an incremental load.
/// </summary>
public interface IIncrementalLoadSettings
{
    /// <summary>
    ///     If <c>true</c> incremental updates soft-deleted; otherwise, incremental updates will ignore source delete
    ///     indicators.
    /// </summary>
    /// <remarks>
    ///     This flag has no effect unless the model is configured to specify a delete indicator.
    /// </remarks>
    bool SynchronizesDeletes { get; }
}
