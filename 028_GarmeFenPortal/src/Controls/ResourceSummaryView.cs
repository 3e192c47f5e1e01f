/*
 * Angular pane control for the summaryView module, built with a string view state key and no extra
 * module dependencies.
 */
namespace GarmeFen.Portal.Controls;

internal class ResourceSummaryView : AngularPaneControl
{
	public ResourceSummaryView(string viewStateKey, string id, string parametersJson) : 
		base(
			angularModuleName: @"summaryView",
			viewStateKey: viewStateKey,
			id: id,
			parametersJson: parametersJson,
			angularModuleDependencies: null) { }
}
