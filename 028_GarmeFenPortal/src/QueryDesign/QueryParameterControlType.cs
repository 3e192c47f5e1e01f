/*
 * Two control types for a query parameter: spin edit or slider.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.QueryDesign
{
	[TypeScriptEnum("Pelvazo")]
	public enum QueryParameterControlType
	{
		SpinEdit,
		Slider
	}
}
