/*
 * Print style sheets for scorecards: the base list, then the desktop scorecard view sheet, then
 * the scorecard print sheet.
 */
using System.Collections.Generic;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Models;

public class ScorecardViewInfo : ResourceViewInfo<CompositeKpi>
{
    public override IEnumerable<string> PrintStyleSheets =>
        base.PrintStyleSheets.Append(
                "GarmeFen.Portal.Styles.Desktop.Resources.ScorecardView.less"
            )
            .Append("GarmeFen.Portal.Styles.Print.ScorecardPrint.less");
}
