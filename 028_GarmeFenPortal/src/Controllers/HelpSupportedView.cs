/*
 * Views that help can apply to. ViewOnly is 0, so it is the default value.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers
{
	[TypeScriptEnum]
	public enum HelpSupportedView { ViewOnly, DesignOnly, Any }
}
