/*
 * Creates a theme manager for one scorecard node by passing the scorecard and that node's theme to
 * the theme manager factory. One overload takes the theme from a result node. The other takes the
 * local theme of the KPI behind a tree node. Both use the same scorecard given at construction.
 */
using GarmeFen.Resources.Scorecards;
using GarmeFen.Resources.Themes;
using Pelvazo.Collections.Trees;

namespace GarmeFen.Portal.Models.Scorecard
{
    public class ScorecardNodeThemeManagerFactory : IScorecardNodeThemeManagerFactory
    {
        private readonly CompositeKpi scorecard;
        private readonly IThemeManagerFactory themeManagerFactory;

        public ScorecardNodeThemeManagerFactory(CompositeKpi scorecard, IThemeManagerFactory themeManagerFactory)
        {
            this.scorecard = scorecard;
            this.themeManagerFactory = themeManagerFactory;
        }

        public IThemeManager ForNode(IScorecardResultNode node)
        {
            return this.themeManagerFactory.Create(this.scorecard, node.Theme);
        }

        public IThemeManager ForNode(NTreeNode<ScorecardItemNodeInfo> node)
        {
            return this.themeManagerFactory.Create(this.scorecard, node.GetKpi().LocalTheme);
        }
    }
}
