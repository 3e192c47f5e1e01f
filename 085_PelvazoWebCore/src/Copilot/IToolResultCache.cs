/*
 * Stores tool results with their calls; lookups by call id may return null, and removal needs no
 * context.
 */
using Microsoft.Extensions.AI;

namespace Pelvazo.Web.Core.Copilot
{
    public interface IToolResultCache
    {
        void Store(FunctionResultContent result, FunctionCallContent call, CopilotContext context);
        CachedToolCall? TryGet(string callId, CopilotContext context);
        void Remove(string callId);
    }
}
