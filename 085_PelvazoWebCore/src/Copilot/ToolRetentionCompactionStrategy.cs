/*
 * Shrinks a conversation by keeping text content and only those tool requests and responses whose
 * tool has a Keep retention policy. Call ids are collected from the requests, so a response
 * survives only when its request is also present; messages left with no content are dropped.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// <see cref="IConversationCompactionStrategy"/> that removes any tool calls or results for which the tool
/// is not marked as having a <see cref="ToolRetentionPolicy.Keep"/>.
/// </summary>
[SingleInstance(As = new[] { typeof(IConversationCompactionStrategy) })]
public class ToolRetentionCompactionStrategy(ICopilotToolProvider copilotToolProvider)
    : IConversationCompactionStrategy
{
    /// <inheritdoc />
    public ConversationMessage[] Compact(ConversationMessage[] messages)
    {
        var retainedToolCalls = messages.SelectMany(m => m.Content).Where(c => c is
        {
            ContentType: ContentType.ToolRequest
        } && copilotToolProvider.ToolResultRetentionPolicy(c.ToolName) is ToolRetentionPolicy.Keep)
           .ToHashSet(c => c.CallId);
        // Example: requests A (Keep) and B (another policy) with their responses leave only A's
        // pair, and content of any other type is removed.
        return messages.Select(m => m with
            {
                Content = m.Content.Where(c => c.ContentType switch
                    {
                        ContentType.Text => true,
                        ContentType.ToolRequest or ContentType.ToolResponse => retainedToolCalls.Contains(c.CallId),
                        _ => false
                    })
                   .ToArray()
            })
           .Where(m => m.Content.Any())
           .ToArray();
    }
}
