/*
 * Represents a summary conflict where versions of a resource reference disagree on which resource
 * they point to. The conflict compares only resource ids, one per version, while the name, paths,
 * type and icon shown for it all come from a single representative version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Summaries
{
    [UsedInTypeScript]
    public class ResourceReferenceConflictNode : ConflictNode<Guid?>,
        IInlineChildrenNode
    {
        private ResourceReferenceNode _representativeNode;
        /// <summary>
        /// Each version maps to its ResourceId, or to null when the version itself is null; the
        /// representative is the first version kept by NotNull, and First throws if none remain.
        /// </summary>
        public ResourceReferenceConflictNode(IReadOnlyCollection<ResourceReferenceNode> versions)
            : this(versions.Select(v => v?.ResourceId).ToList(), versions.NotNull().First())
        { }

        private ResourceReferenceConflictNode(IReadOnlyCollection<Guid?> resourceIdVersions, ResourceReferenceNode representativeNode)
            : base(resourceIdVersions, null)
        {
            _representativeNode = representativeNode;
        }

        [CustomTypeScriptType(@"'resourceReferenceConflictNode'")]
        public override string TemplateName => "resourceReferenceConflictNode";
        public bool AreChildrenInline => false;

        public string Name => _representativeNode.Name;
        public string AbsolutePath => _representativeNode.AbsolutePath;
        public string CollapsedRelativePath => _representativeNode.CollapsedRelativePath;
        public string TypeName => _representativeNode.TypeName;
        public string IconUrl => _representativeNode.IconUrl;

        /// <summary>
        /// The given children are discarded: the copy keeps only the same Versions and
        /// representative node.
        /// </summary>
        public override ISummaryNode WithChildren(
            IEnumerable<ISummaryNode> children)
            => new ResourceReferenceConflictNode(Versions, _representativeNode);
    }
}
