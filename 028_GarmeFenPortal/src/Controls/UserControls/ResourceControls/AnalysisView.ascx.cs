/*
 * Drives the Analysis design control, tying its rows, columns, filters, calculations, conditional
 * formatting and drill-target placeholders to the shared cell-set controller. On a first load,
 * InitializePlaceholderHelpers builds placeholder helpers from the resource and registers them
 * with the query design. On later loads it rebuilds them from the state pockets instead. Each
 * action handler first changes the query. It then requests an update, marks the resource unsaved
 * and marks the option provider dirty.
 */
using System;
using System.Linq;
using System.Web.UI;
using Serilog;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.PivotTables;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.CubeModel;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

public partial class AnalysisView : CellSetView<Analysis>
{
	protected override IOptionProvider OptionProvider => MyOptionProvider;

	/// <summary>
	/// Resolved on every access through the option provider service by this view's state pocket
	/// key; nothing is cached in a field.
	/// </summary>
	private AnalysisViewOptionProvider MyOptionProvider =>
		OptionProviderService.FromStatePocketKey<AnalysisViewOptionProvider>(StatePocket.StatePocketKey);

	protected override void OnInitSafe(EventArgs e)
	{
		// These assignments come before base.OnInitSafe. The top and side placeholder areas are
		// hidden when the profile uses the query design panel.
		axis1Placeholder.PlaceholderGuid                            = CellSetView.Axis1PlaceholderGuid;
		cellCalculationsPlaceholder.PlaceholderGuid                 = CellSetView.CellCalculationsPlaceholderGuid;
		conditionalFormattingPlaceholder.PlaceholderGuid            = CellSetView.ConditionalFormattingPlaceholderGuid;
		drillTargetsPlaceholder.PlaceholderGuid                     = CellSetView.DrillTargetsPlaceholderGuid;
		drillTargetsPlaceholder.WebServiceTypeName                  = typeof(ResourcePlaceholderService).FullName;
		topPlaceholdersOuter.Visible = sidePlaceholderOuter.Visible = !Profile.Options.IsUsingQueryDesignPanel();

		base.OnInitSafe(e);

		drillTargetsImage.Attributes["Src"] =
			ContentUrlResolver.Create(PortalContent.Controls_UserControls_ResourceControls_PivotTables_Images_DrillThroughTargets_svg);
		axis1Placeholder.MatchedSizeElement          = queryPlaceholderBin;
		MyOptionProvider.Bind(this);
		// The controller gets the lookup method itself rather than a provider instance, so it can
		// resolve the provider by key later.
		Controller.OptionProviderGetter              = OptionProviderService.FromStatePocketKey<AnalysisViewOptionProvider>;
		// Pivot table options, design-component visibility and the style helper are assigned only
		// on the first load.
		if (FirstTimeLoaded)
		{
			// The OR keeps any options already set and adds selectors and adjustment indicators.
			pivotTableView.PivotTableOptions            |= PivotTableOptions.ShowSelectors | PivotTableOptions.ShowAdjustmentIndicators;
			pivotTableView.HideDesignComponents          = !ControlElementStates.DesignPlaceholdersVisible;
			pivotTableView.StyleComponentHelper          = new PivotTableStyleComponentHelper();
		}
	}

	protected override void OnPreRenderSafe(EventArgs e)
	{
		base.OnPreRenderSafe(e);

		// Every ribbon option of the pivot table's own option provider is enabled only when the
		// resource displays a pivot table.
		if (ResourceInstance.DisplayPivotTable)
		{
			((PivotTableView)(object)pivotTableView).OptionProvider.RibbonOptions = PivotTableRibbonOptions.All;
		}
	}

	protected override void OnLoadWhenRenderingSafe(EventArgs e)
	{
		base.OnLoadWhenRenderingSafe(e);

		// The calculations placeholder starts visible only when the query has calculations;
		// otherwise its div is hidden by inline style.
		if (ResourceInstance.Query.Calculations.Any())
			InitialVisiblePlaceholders.Add("cellCalculations");
		else
			cellCalculationsDiv.Style[HtmlTextWriterStyle.Display] = "none";

		InitialVisiblePlaceholders.Add("conditionalFormatting");
		InitialVisiblePlaceholders.Add("drillTargets");

		// Users without reporting options get the formatting, drill-target and slicer elements
		// hidden by inline style. The elements are still rendered to the page.
		if (CanViewReportingOptions == false)
		{
			// Not the recommended way to hide it I know ...
			conditionalFormattingPlaceholder.Style[HtmlTextWriterStyle.Display] = "none";
			drillTargetsPlaceholder.Style[HtmlTextWriterStyle.Display]          = "none";

			slicersPlaceholderDiv.Style[HtmlTextWriterStyle.Display] = "none";
			drillTargetsImage.Style[HtmlTextWriterStyle.Display]     = "none";
		}
	}

	protected override void InitializePlaceholderHelpers()
	{
		base.InitializePlaceholderHelpers();

		// Only a first load with no helper yet from the base method takes this branch. A first
		// load where one already exists falls to the else branch and has it replaced. Placeholders
		// are registered in the order filters, columns, rows, conditional formatting,
		// calculations.
		if (FirstTimeLoaded && PlaceholderHelper is null)
		{
			PlaceholderHelper = new CellSetQueryPlaceholderHelper(ResourceInstance, StatePocket,
				TemplateInstanceStack.Controller);

			var calculationsPlaceholder =
				PlaceholderHelper.AddCalculationQueryPlaceholder(cellCalculationsPlaceholder);
			var conditionalFormattingPlaceholderResult =
				PlaceholderHelper.AddFormattingCalculationQueryPlaceholder(conditionalFormattingPlaceholder);
			var axis0PlaceholderResult = PlaceholderHelper.AddSetListQueryPlaceholder(axis0Placeholder,
				CellSetPlaceholderType.Columns);
			var axis1PlaceholderResult = PlaceholderHelper.AddSetListQueryPlaceholder(axis1Placeholder,
				CellSetPlaceholderType.Rows);

			FiltersPlaceholderHelper = new AnalysisFiltersPlaceholderHelper(ResourceInstance,
				Controller.FiltersStatePocket,
				ResourceInstance.Connection, TemplateInstanceStack.Controller, ResourceInstance.PlaceholderSizes);

			var filtersPlaceholderResult =
				FiltersPlaceholderHelper.AddFilterQueryPlaceholder(filtersPlaceholder);

			CellSetViewState.QueryDesign
				.AddPlaceholder(FiltersPlaceholderHelper, filtersPlaceholderResult,
					ResourceControlText.Label_Filters)
				.AddPlaceholder(PlaceholderHelper, axis0PlaceholderResult,
					ResourceControlText.Label_Columns)
				.AddPlaceholder(PlaceholderHelper, axis1PlaceholderResult,
					ResourceControlText.Label_Rows)
				.AddPlaceholder(PlaceholderHelper, conditionalFormattingPlaceholderResult,
					ResourceControlText.Label_ConditionalFormatting)
				.AddPlaceholder(PlaceholderHelper, calculationsPlaceholder,
					ResourceControlText.Label_Calculations);
		}
		else
		{
			// Later loads rebuild both helpers from their state pockets, refresh the placeholders,
			// and reapply the resource's filters against its connection.
			PlaceholderHelper = new CellSetQueryPlaceholderHelper(StatePocket);
			PlaceholderHelper.UpdateQueryPlaceholders(conditionalFormattingPlaceholder, cellCalculationsPlaceholder, axis0Placeholder, axis1Placeholder);
			FiltersPlaceholderHelper = new AnalysisFiltersPlaceholderHelper(Controller.FiltersStatePocket);
			FiltersPlaceholderHelper.UpdateQueryPlaceholders(filtersPlaceholder);
			FiltersPlaceholderHelper.SetFilter(ResourceInstance.Filters, ResourceInstance.Connection);
		}

		// Drill-target binding and the connection assignment run on both branches.
		BindDrillThroughTargetsPlaceholder();

		PlaceholderHelper.Connection       = ResourceInstance.Connection;
		FiltersPlaceholderHelper.Connection= ResourceInstance.Connection;
	}

	/// <summary>
	/// A ResourceException while binding is logged as a warning and shown as an error message
	/// instead of ending the request. Other exceptions propagate.
	/// </summary>
	private void BindDrillThroughTargetsPlaceholder()
	{
		try
		{
			ResourcePlaceholderService.BindPlaceholder(Controller, drillTargetsPlaceholder);
		}
		catch (ResourceException ex)
		{
			Log.Warning(ex, "An error occurred in {TypeName}", GetType().Name);
			DisplayErrorMessage(ex.AdvancedErrorMessage, ex.Message);
		}
	}

	/// <summary>
	/// Swaps rows and columns through the controller, then makes the same three follow-up calls as
	/// HandleFilterMenuItemAction, in a different order.
	/// </summary>
	public void Transpose_Action(object sender, OptionItemEventArgs e)
	{
		Controller.TransposeAxes();

		this.RequestUpdate();
		ResourceInstance.MarkAsUnsaved();
		MyOptionProvider.MarkAsDirty();
	}

	public void ColumnFilterMenuItem_Action(object sender, OptionItemEventArgs e)
	{
		HandleFilterMenuItemAction(e, AxisIndex.XAxis);
	}

	public void RowFilterMenuItem_Action(object sender, OptionItemEventArgs e)
	{
		HandleFilterMenuItemAction(e, AxisIndex.YAxis);
	}

	/// <summary>
	/// Existing axis filters on the chosen axis are always removed first. An Empty item then adds
	/// only the null filter, and an EmptyZero item adds both the null and the zero filter. Any
	/// other item adds none, which leaves the axis unfiltered.
	/// </summary>
	private void HandleFilterMenuItemAction(OptionItemEventArgs e, AxisIndex axis)
	{
		var filterNull          = false;
		var filterZeroAndBlanks = false;
		if (e.Item.Name ==
			typeof(Portal.OptionItemTypes.Data.RowFilters.Empty) ||
			e.Item.Name == typeof(Portal.OptionItemTypes.Data.ColumnFilters.Empty))
		{
			filterNull = true;
		}
		else if (e.Item.Name == typeof(Portal.OptionItemTypes.Data.RowFilters.EmptyZero) ||
			e.Item.Name ==
			typeof(Portal.OptionItemTypes.Data.ColumnFilters.EmptyZero))
		{
			filterZeroAndBlanks = filterNull = true;
		}

		// The AxisIndex value is used directly as the position in Query.Axes.
		var axisIndex = (int)axis;
		ResourceInstance.Query.Axes[axisIndex].TemplateInstances.RemoveAll(t =>
			SystemResources.IsAxisFilter(t.TemplateInstance.TemplateResource.Id));
		if (filterNull)
			ResourceInstance.Query.Axes[axisIndex].TemplateInstances.Add(
				TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisNullFilter));
		if (filterZeroAndBlanks)
			ResourceInstance.Query.Axes[axisIndex].TemplateInstances.Add(
				TemplateInstanceCreation.CreateTemplateInstance(SystemResources.AxisZeroFilter));

		MyOptionProvider.MarkAsDirty();
		this.RequestUpdate();
		ResourceInstance.MarkAsUnsaved();
	}
}
