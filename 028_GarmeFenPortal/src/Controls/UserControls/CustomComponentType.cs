using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls.UserControls
{
	/// <summary>
	/// Exported under Pelvazo.RibbonItems; None means no custom component.
	/// </summary>
	[TypeScriptEnum("Pelvazo.RibbonItems")]
	public enum CustomComponentType
	{
		None,
		RowControl,
		IconButtonGroup,
		FontFormatControl
	}
}
