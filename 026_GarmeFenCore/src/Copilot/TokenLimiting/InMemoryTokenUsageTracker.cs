/*
 * Keeps running token totals per user id in a concurrent dictionary. A user with no entry reads as
 * all zeros, and each update adds to the totals and returns them.
 */
using System.Collections.Concurrent;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Copilot.TokenLimiting;

/// <summary>
/// Each user's token totals for the life of the process; counts a reply did not give add nothing.
/// </summary>
[SingleInstance(As = [typeof(ITokenUsageTracker)])]
public class InMemoryTokenUsageTracker : ITokenUsageTracker
{
    private static readonly SessionTokenDetails None = new(0, 0, 0);

    private readonly ConcurrentDictionary<string, SessionTokenDetails> _usage = new();

    /// <summary>
    /// An unknown user gets the shared zero instance, and no entry is created for them.
    /// </summary>
    public SessionTokenDetails GetTokenUsage(User user) => _usage.TryGetValue(user.UserId, out var usage) ? usage : None;

    /// <summary>
    /// Under contention, AddOrUpdate may run a delegate more than once. Add is pure, so the stored
    /// totals stay correct. For example, (100, 0, 20) plus an update of (50, null, 5) gives (150,
    /// 0, 25).
    /// </summary>
    public SessionTokenDetails UpdateTokenUsage(User user, TokenUsageUpdate usage)
        => _usage.AddOrUpdate(user.UserId,
            _ => Add(None, usage),
            (_, current) => Add(current, usage));

    private static SessionTokenDetails Add(SessionTokenDetails current, TokenUsageUpdate usage)
        => new(current.InputTokens + (usage.InputTokens ?? 0),
            current.CachedInputTokens + (usage.CachedInputTokens ?? 0),
            current.OutputTokens + (usage.OutputTokens ?? 0));
}
