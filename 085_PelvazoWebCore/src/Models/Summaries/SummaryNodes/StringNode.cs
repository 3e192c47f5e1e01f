/*
 * Holds a string as a leaf summary node. StringNodeComparer receives an IStringDiffBuilder through
 * its constructor and uses it for both difference and conflict nodes. Equal values give Exact and
 * any other pair gives Candidate, so two strings at the same place can always pair. Children is
 * empty and WithChildren returns the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class StringNode : ISummaryNode
    {
        public StringNode(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
        [CustomTypeScriptType("'stringNode'")] public string TemplateName => "stringNode";

        public IEnumerable<ISummaryNode> Children { get { return []; } }

        /// <summary>
        /// This is virtual, but the base ignores children because a string node never has any.
        /// </summary>
        public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return this;
        }

        public override string ToString()
        {
            return "StringNode: " + Value;
        }
    }

    public class StringNodeComparer : ISummaryNodeComparer<StringNode>
    {
        /// <summary>
        /// This builder is shared by CreateDifferenceNode and CreateConflictNode; it is the
        /// comparer's only state.
        /// </summary>
        private readonly IStringDiffBuilder _stringDiffBuilder;

        public StringNodeComparer(IStringDiffBuilder stringDiffBuilder)
        {
            _stringDiffBuilder = stringDiffBuilder;
        }

        public MatchConfidence IsMatch(StringNode from, StringNode to)
        {
            if (from.Value == to.Value)
            {
                return MatchConfidence.Exact;
            }

            return MatchConfidence.Candidate;
        }

        public bool AreSame(StringNode from, StringNode to)
        {
            return from.Value == to.Value;
        }

        public bool AreChildrenOrdered(StringNode node)
        {
            return false;
        }

        public CompareChildren ChildComparison(StringNode node)
        {
            return CompareChildren.Individually;
        }

        public IDifferenceDisplayNode CreateDifferenceNode(StringNode from, StringNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // Null values become empty strings before Build, so a null value against "abc" is
            // diffed as "" against "abc".
            return new StringDiffNode(_stringDiffBuilder.Build(from.Value ?? string.Empty, to.Value ?? string.Empty));
        }

        public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<StringNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // v?.Value maps a missing version to null instead of throwing. Unlike the other
            // comparers, the values then pass through NotNull before Build, and the result of
            // Build is materialized with ToList.
            return new StringConflictNode(
                _stringDiffBuilder.Build(versions.Select(v => v?.Value).NotNull().ToList()).ToList());
        }
    }
}
