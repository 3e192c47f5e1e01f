/*
 * A conflict node whose versions are string diffs. It is built without children, and WithChildren
 * ignores its argument and returns a fresh node with the same versions, so it stays a leaf.
 */
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries.ConflictNodes
{
    [UsedInTypeScript]
    public class StringConflictNode : ConflictNode<StringDiff>
    {
        public StringConflictNode(IReadOnlyCollection<StringDiff> versions)
            : base(versions, null)
        {
        }

        [CustomTypeScriptType("'stringConflictNode'")]
        public override string TemplateName => "stringConflictNode";

        public override SummaryNodes.ISummaryNode WithChildren(IEnumerable<SummaryNodes.ISummaryNode> children)
        {
            return new StringConflictNode(Versions);
        }
    }
}
