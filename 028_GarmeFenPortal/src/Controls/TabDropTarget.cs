/*
 * Drop targets Placeholder, Title and Tab, valued 0 to 2.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls;

[TypeScriptEnum("Pelvazo")]
public enum TabDropTarget
{
	Placeholder,
	Title,
	Tab
}
