namespace GarmeFen.Portal.Controls;

using System.Web.UI;

/// <summary>
/// Passes its stored parameters JSON straight to the MapResourcesView.
/// </summary>
internal class MapResourcesBootstrapPane : BaseBootstrapPane
{
	private readonly string _parametersJson;

	public override string? LegacyPaneHelpTag => "mapResources";

	public override PanedControl CreateControlInstance(TemplateControl container, string id)
	{
		return new MapResourcesView(_parametersJson, id);
	}
}
