/*
 * Pane for mapping resources. It carries only a view state key, serialized once in the
 * constructor, and hands it to a new MapResourcesView each time a control is created.
 */
namespace GarmeFen.Portal.Controls;

using System.Web.UI;
using Pelvazo.JsonSerialization;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Resources;

internal class MapResourcesBootstrapPane : BaseBootstrapPane
{
	private readonly string _parametersJson;

	// ResolutionPaneFactory's form: the pane over the MapResourcesViewState saved under the key.
	public MapResourcesBootstrapPane(ViewStateKey viewStateKey)
		: base(FolderText.Label_MapResources, PortalContent.Controls_UserControls_Images_MapResources_svg, IconNames.Link)
	{
		// Wrapped in an anonymous object so the JSON holds the key as a named member rather than a
		// bare value.
		_parametersJson = new { ViewStateKey = viewStateKey.Value }.PelvazoToClientJson();
	}

	public override string? LegacyPaneHelpTag => "mapResources";

	public override PanedControl CreateControlInstance(TemplateControl container, string id)
	{
		return new MapResourcesView(_parametersJson, id);
	}
}
