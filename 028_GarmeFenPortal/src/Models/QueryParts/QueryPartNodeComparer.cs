/*
 * Matches two query part nodes exactly when caption and type name both agree; any difference
 * yields no match.
 */
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.QueryParts
{
    public class QueryPartNodeComparer : SummaryNodeComparer<QueryPartNode>
    {
        public override MatchConfidence IsMatch(QueryPartNode from, QueryPartNode to)
        {
            // Equal captions with different type names still give None.
            if (from.Caption != to.Caption || from.TypeName != to.TypeName)
            {
                return MatchConfidence.None;
            }

            return MatchConfidence.Exact;
        }
    }
}
