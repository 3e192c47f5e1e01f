/*
 * Builds summary nodes from chart appearance settings together with their cell set resource.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Resources.Charts;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

public interface IChartSettingsSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(
        ChartAppearanceSettings chartAppearance,
        CellSetResource cellSet);
}
