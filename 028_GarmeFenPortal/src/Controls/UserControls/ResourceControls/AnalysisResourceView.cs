/*
 * Describes Analysis resources to the portal and registers one shared instance under both
 * resource-view interfaces. One Analysis type can show either a pivot table or a chart, depending
 * on the CellSetProperties it carries. IsChart reads those properties so that IconPath and
 * IconName pick chart or table artwork to match the selection item the resource came from.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls;

[SingleInstance(As = [typeof(IResourceView), typeof(IWebFormsResourceView)])]
public class AnalysisResourceView : CellSetResourceView<Analysis>, IWebFormsResourceView
{
	public static readonly string AnalysisChartViewName = "AnalysisChart";

	public static readonly string AnalysisPivotTableViewName = "AnalysisPivotTable";

	public override bool ConsumerViewSupported => true;

	public override string DesignUserControlPath =>
		ResourceControl.ResourceControlPath("CellSets/AnalysisView.ascx");

	public override ContentPath IconPath(ResourceProperties resourceProperties)
	{
		return IsChart(resourceProperties) ? PortalContent.Images_Sprited_chart_svg : PortalContent.Images_Sprited_table_svg;
	}

	public IconName IconName(ResourceProperties resourceProperties)
	{
		return IsChart(resourceProperties) ? Pelvazo.Web.Core.IconNames.Chart : Pelvazo.Web.Core.IconNames.Table;
	}

	public MenuLevel MenuLevel(ResourceProperties resourceProperties)
	{
		return Pelvazo.Web.Core.Resources.MenuLevel.Frequent;
	}

	public override IEnumerable<IResourceSelectionItem> ResourceSelectionItems
	{
		get
		{
			// The pivot table entry shows on every display target, sorts at 10, and starts with
			// the table on and the chart off.
			yield return new ResourceSelectionItem(typeof(Analysis), AnalysisPivotTableViewName,
				CellSetText.Label_AnalysisTable, PortalContent.Images_Sprited_table_svg,
				Pelvazo.Web.Core.IconNames.Table, ResourceCategory.Report,
				ResourceSelectionDisplayTargets.All,
				new CellSetProperties { DisplayChart = false, DisplayPivotTable = true },
				10, "a", Pelvazo.Web.Core.Resources.MenuLevel.Frequent);

			// The chart entry appears only on the ribbon and when associating with a resource. Its
			// flags mirror the table entry, and only this pattern makes IsChart return true.
			yield return new ResourceSelectionItem(typeof(Analysis), AnalysisChartViewName,
				CellSetText.Label_AnalysisChart, PortalContent.Images_Sprited_chart_svg,
				Pelvazo.Web.Core.IconNames.Chart, ResourceCategory.Report,
				ResourceSelectionDisplayTargets.Ribbon | ResourceSelectionDisplayTargets.AssociateWithResource,
				new CellSetProperties { DisplayChart = true, DisplayPivotTable = false },
				20, "c h", Pelvazo.Web.Core.Resources.MenuLevel.Frequent);
		}
	}

	public bool CanSave => true;

	public bool AllowSaveAs => true;

	/// <summary>
	/// Only chart-only properties count as a chart. A null value at any step, another type, or both
	/// flags true all give false, and so the table icon.
	/// </summary>
	private static bool IsChart(ResourceProperties? resourceProperties)
	{
		return resourceProperties?.ExtendedProperties?.Value is CellSetProperties {DisplayChart: true, DisplayPivotTable: false};
	}
}
