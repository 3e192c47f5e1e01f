/*
 * Summary node marked as used in TypeScript that flags whether it has differences.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
    [UsedInTypeScript]
    public interface IDifferenceDisplayNode : ISummaryNode {
        bool HasDifferences { get; }
    }
}
