/*
 * Builds summary nodes for one cell of a dashboard; both arguments are annotated as not null.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.Models;

public interface IDashboardCellSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(
        [NotNull] Dashboard dashboard,
        [NotNull] DashboardCell dashboardCell);
}
