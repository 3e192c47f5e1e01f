/*
 * Produces compacted conversation messages from a whole transcript.
 */
namespace Pelvazo.Web.Core.Copilot
{
    public interface IConversationCompactor
    {
        ConversationMessage[] Compact(Transcript transcript);
    }
}
