/*
 * Returns a theme manager for a scorecard node, given either a result node or a tree node that
 * holds item node info.
 */
using GarmeFen.Resources.Scorecards;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Portal.Models.Scorecard
{
    public interface IScorecardNodeThemeManagerFactory
    {
        IThemeManager ForNode(IScorecardResultNode node);
        IThemeManager ForNode(NTreeNode<ScorecardItemNodeInfo> node);
    }
}
