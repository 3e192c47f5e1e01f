/*
 * Six drop sources, with DimensionTree first as value 0.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls;

[TypeScriptEnum("Pelvazo")]
public enum TabDropSource
{
	DimensionTree,
	Tab,
	TemplateExplorer,
	PlaceholderTemplateGrid,
	PlaceholderDefaultTemplate,
	Placeholder
}
