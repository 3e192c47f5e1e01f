/*
 * Internal context menu kinds: Tab, Placeholder and RightClickDrag.
 */
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.ContextMenus;

internal enum ContextKind
{
	Tab,
	Placeholder,
	RightClickDrag
}
