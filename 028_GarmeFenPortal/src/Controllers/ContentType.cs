/*
 * Content kinds Text and ToolApprovalResponse, valued 0 and 1 by declaration order.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptEnum]
	public enum ContentType
	{
		Text,
		ToolApprovalResponse,
	}
}
