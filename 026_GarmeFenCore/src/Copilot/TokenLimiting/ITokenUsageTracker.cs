/*
 * Reads or updates a user's token usage; both return the resulting session token details.
 */
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Copilot.TokenLimiting;

public interface ITokenUsageTracker
{
    SessionTokenDetails GetTokenUsage(User user);

    SessionTokenDetails UpdateTokenUsage(User user, TokenUsageUpdate usage);
}
