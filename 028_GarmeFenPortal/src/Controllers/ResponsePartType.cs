/*
 * Nine response part kinds, valued 0 to 8 in declaration order.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[TypeScriptEnum]
public enum ResponsePartType
{
	Text,
	ToolRequest,
	ToolCall,
	ToolResult,
	ToolFailed,
	Reasoning,
	Usage,
	Error,
	UsageLimit
}
