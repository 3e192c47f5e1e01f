/*
 * Print style sheets for drill-through cell sets: the base list followed by the analysis view's
 * cell-set sheets.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

public class DrillThroughViewInfo : ResourceViewInfo<DrillThroughCellSet>
{
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.Concat(AnalysisViewInfo.CellSetPrintStyleSheets);
}
