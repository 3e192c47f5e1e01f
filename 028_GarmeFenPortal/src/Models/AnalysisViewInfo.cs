using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

/// <summary>
/// Client provided information about how the UI should get to the view area for the
/// <see cref="Analysis"/> resource type.
/// </summary>
public class AnalysisViewInfo : ResourceViewInfo<Analysis>
{
    /// <summary>
    /// Cell set print sheets are added after whatever the base type yields, so the base sheets keep
    /// coming first.
    /// </summary>
    public override IEnumerable<string> PrintStyleSheets => base.PrintStyleSheets.Concat(CellSetPrintStyleSheets);

    /// <summary>
    /// Internal so other view infos that show cell sets can reuse the same list. Sheets are yielded
    /// in a fixed order, which is the order they are emitted for printing.
    /// </summary>
    internal static IEnumerable<string> CellSetPrintStyleSheets
    {
        get
        {
            yield return "GarmeFen.Portal.Styles.PivotTable.less";
            yield return "GarmeFen.Portal.Styles.MicroCharts.less";
            yield return "GarmeFen.Portal.Styles.Print.PivotTablePrint.less";
            yield return "GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts.Charts.less";
            yield return "GarmeFen.Portal.Styles.Maps.less";
            yield return "GarmeFen.Portal.Styles.leaflet.less";
            yield return "GarmeFen.Portal.Styles.Print.CellSetPrint.less";
        }
    }
}
