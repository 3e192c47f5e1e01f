namespace GarmeFen.Portal.Controls;

using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers.Handlers;
using GarmeFen.Resources.CellSets;

/// <summary>Placeholder helper for drill-through filters.
/// Extends FilterCollectionPlaceholderHelper to use DrillThroughFiltersDropHandlerFactory.</summary>
internal class DrillThroughFiltersPlaceholderHelper : FilterCollectionPlaceholderHelper
{
	/// <summary>Creates a new instance.</summary>
	/// <param name="resource">The drill-through cell set.</param>
	/// <param name="statePocket">The state pocket.</param>
	/// <param name="connection">The connection info.</param>
	/// <param name="tiesController">The template instance stack controller.</param>
	/// <param name="placeholderSizes">The placeholder sizes.</param>
	public DrillThroughFiltersPlaceholderHelper(
		DrillThroughCellSet resource,
		IStatePocket statePocket,
		ICubeConnectionInfo connection,
		TemplateInstanceStackController tiesController,
		IDictionary<Guid, int> placeholderSizes) :
		base(
			resource.Filters,
			statePocket,
			connection,
			tiesController,
			placeholderSizes) =>
		this.MeasureGroupsProvider = new CellSetActiveMeasureGroupsProvider(resource);

	/// <summary>Creates a new instance.</summary>
	/// <param name="statePocket">The state pocket.</param>
	public DrillThroughFiltersPlaceholderHelper(IStatePocket statePocket) :
		base(statePocket)
	{
	}

	/// <summary>Gets the drop handler factory for drill-through filters.</summary>
	protected override DropHandlerFactory DropHandlerFactory =>
		new DrillThroughFiltersDropHandlerFactory(this);
}
