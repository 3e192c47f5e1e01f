/*
 * Four kinds of copilot message content: text, tool invocations, tool results and thinking.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers.Copilot;

[TypeScriptEnum]
public enum ContentType
{
    Text,
    ToolInvocation,
    ToolResult,
    Thinking
}
