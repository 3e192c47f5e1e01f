/*
 * A conflict node whose versions are plain strings. It passes null children to the base, and
 * WithChildren discards the given children and returns a new node holding the same versions.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries.ConflictNodes
{
    [UsedInTypeScript]
    public class ValueConflictNode : ConflictNode<string>
    {
        public ValueConflictNode(IReadOnlyCollection<string> versions)
            : base(versions, null)
        {
        }

        [CustomTypeScriptType("'valueConflictNode'")]
        public override string TemplateName => "valueConflictNode";

        public override SummaryNodes.ISummaryNode WithChildren(IEnumerable<SummaryNodes.ISummaryNode> children)
        {
            return new ValueConflictNode(Versions);
        }
    }
}
