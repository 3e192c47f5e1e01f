namespace GarmeFen.Core.Copilot.TokenLimiting;

/// <summary>
/// The tokens one language-model reply used; counts the reply did not give are null.
/// </summary>
public record TokenUsageUpdate(long? InputTokens, long? CachedInputTokens, long? OutputTokens);

/// <summary>
/// A user's token totals for the session, after the latest update.
/// </summary>
public record SessionTokenDetails(long InputTokens, long CachedInputTokens, long OutputTokens)
{
    /// <summary>
    /// Whether the user may not use the language model until the limit resets. No limit is set anywhere yet
    /// (<see cref="InMemoryTokenUsageTracker"/> enforces none), so it stays false.
    /// </summary>
    public bool TokenLimitReached { get; init; }
}
