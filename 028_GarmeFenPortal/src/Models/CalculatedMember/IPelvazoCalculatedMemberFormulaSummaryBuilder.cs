/*
 * Produces one summary node for a calculated member's formula, where most builders here return a
 * sequence.
 */
using Pelvazo.Query.QueryParts;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.CalculatedMember
{
    public interface IPelvazoCalculatedMemberFormulaSummaryBuilder
    {
        ISummaryNode Build(PelvazoCalculatedMember calculatedMember);
    }
}
