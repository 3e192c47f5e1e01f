/*
 * Wraps a single bool as a leaf summary node and supplies the comparer that pairs, diffs and
 * merges such nodes. BooleanNodeComparer never answers None: equal values give Exact and unequal
 * ones Candidate, so two booleans at the same place can always pair. A difference node records the
 * raw from and to values. A conflict node records one nullable value per version, keeping the
 * order of versions.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class BooleanNode : ISummaryNode
    {
        public BooleanNode(bool value)
        {
            Value = value;
        }

        /// <summary>
        /// Unlike most other summary nodes, Value has a public setter, so a node can change after
        /// construction.
        /// </summary>
        public bool Value { get; set; }
        [CustomTypeScriptType("'booleanNode'")] public string TemplateName => "booleanNode";
        public IEnumerable<ISummaryNode> Children { get { yield break; } }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            // A boolean has no children, so any children passed in are dropped and the same
            // instance comes back.
            return this;
        }

        public override string ToString()
        {
            return "BooleanNode: " + Value;
        }
    }

    public class BooleanNodeComparer : ISummaryNodeComparer<BooleanNode>
    {
        public MatchConfidence IsMatch(BooleanNode from, BooleanNode to)
        {
            return AreSame(from, to) ? MatchConfidence.Exact : MatchConfidence.Candidate;
        }

        public bool AreSame(BooleanNode from, BooleanNode to)
        {
            return from.Value == to.Value;
        }

        public bool AreChildrenOrdered(BooleanNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(BooleanNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(BooleanNode from, BooleanNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            return new BooleanDiffNode(from.Value, to.Value);
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<BooleanNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // The cast to bool? combined with v?.Value turns a null version into null instead of
            // throwing, so every version keeps its position in the list.
            return new BooleanConflictNode(versions.Select(v => (bool?) v?.Value).ToList());
        }
    }
}
