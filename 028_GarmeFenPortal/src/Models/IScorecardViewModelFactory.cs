/*
 * Builds a scorecard view model from a tree of scorecard result nodes.
 */
using GarmeFen.Portal.Models.Scorecard;
using GarmeFen.Resources.Scorecards;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Portal.Models
{
    public interface IScorecardViewModelFactory
    {
        ScorecardViewModel Create(ITree<IScorecardResultNode> nodes);
    }
}
