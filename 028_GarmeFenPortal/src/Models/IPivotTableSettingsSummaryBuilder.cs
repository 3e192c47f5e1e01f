/*
 * Builds summary nodes from pivot table appearance settings and their cell set resource.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

public interface IPivotTableSettingsSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(PivotTableAppearanceSettings settings, CellSetResource cellSet);
}
