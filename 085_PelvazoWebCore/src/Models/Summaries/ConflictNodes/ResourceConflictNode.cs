/*
 * A conflict node whose versions are resources, each with a name and icon URL, and which keeps
 * child summary nodes. WithChildren returns a new node with the same versions and the given
 * children, leaving this one unchanged.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Models.Summaries.ConflictNodes
{
    [UsedInTypeScript]
    public class ResourceConflictNode : ConflictNode<ResourceNodeInfo>
    {
        public ResourceConflictNode(IReadOnlyCollection<ResourceNodeInfo> versions, IEnumerable<SummaryNodes.ISummaryNode> children)
            : base(versions, children)
        {
        }

        [CustomTypeScriptType("'resourceConflictNode'")]
        public override string TemplateName => "resourceConflictNode";

        public override SummaryNodes.ISummaryNode WithChildren(IEnumerable<SummaryNodes.ISummaryNode> children)
        {
            return new ResourceConflictNode(Versions, children);
        }
    }

    [UsedInTypeScript]
    public record ResourceNodeInfo(string Name, string IconUrl);
}
