/*
 * Unchanged is 0 and so the default. Three explorer panes follow.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controls;

[TypeScriptEnum("Pelvazo")]
public enum NavigationPaneView
{
	Unchanged,
	ResourceExplorerPane,
	TemplateExplorerPane,
	CubeExplorerPane
}
