/*
 * Makes comparison nodes for added, removed or matched items; added and matched results are Maybe
 * values, removed is not.
 */
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Models.Summaries
{
    public interface IDifferenceFactory<in TInput>
    {
        Maybe<IComparisonNode> Added(TInput item);

        IComparisonNode Removed(TInput item);

        Maybe<IComparisonNode> Matching(TInput fromItem, TInput toItem);
    }
}
