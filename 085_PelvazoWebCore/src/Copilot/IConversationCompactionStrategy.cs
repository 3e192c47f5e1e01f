/*
 * Reduces an array of conversation messages to a compacted array.
 */
#nullable enable

namespace Pelvazo.Web.Core.Copilot
{
    public interface IConversationCompactionStrategy
    {
        ConversationMessage[] Compact(ConversationMessage[] messages);

    }
}
