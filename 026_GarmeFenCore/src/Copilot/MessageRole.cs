/*
 * Names the three roles a chat message can have: user, assistant or tool.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Core.Copilot;

[TypeScriptEnum]
public enum MessageRole
{
    User,
    Assistant,
    Tool
}
