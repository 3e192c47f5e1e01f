/*
 * Builds summary nodes for a cell set resource type; the type parameter is contravariant, so a
 * builder for CellSetResource also serves any subtype.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Models;

public interface ICellSetQuerySummaryBuilder<in TCellSet> where TCellSet : CellSetResource
{
    IEnumerable<ISummaryNode> Build(TCellSet drillThrough);
}
