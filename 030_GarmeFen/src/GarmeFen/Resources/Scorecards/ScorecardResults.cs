/*
 * Exposes a scorecard's item tree as a tree of result nodes whose roots are the children of the
 * item tree's root; the root itself is left out.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Kpis;
using GarmeFen.Resources.ReportingServicesReports;
using System.Diagnostics.Contracts;
using Pelvazo.Collections.Trees;
using Pelvazo.Query;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources.Scorecards
{
    internal class ScorecardResults : ITree<IScorecardResultNode>
    {
        private CompositeKpi _scorecard;
        IEnumerable<IScorecardResultNode> _rootNodes;

        public ScorecardResults(CompositeKpi scorecard)
        {
            _scorecard = scorecard;
        }

        public IEnumerable<IScorecardResultNode> RootNodes
        {
            // The query is built once and cached. Because it is a deferred Select, each
            // enumeration still creates new ScorecardResultNode wrappers over the current root
            // children.
            get { return _rootNodes ?? (_rootNodes = BuildNodes()); }
        }

        IEnumerable<IScorecardResultNode> BuildNodes()
        {
            return _scorecard.ItemTree.Root.Children.Select(CreateNode);
        }

        private static IScorecardResultNode CreateNode(NTreeNode<ScorecardItemNodeInfo> nodeInfo)
        {
            return new ScorecardResultNode(nodeInfo);
        }
    }
}
