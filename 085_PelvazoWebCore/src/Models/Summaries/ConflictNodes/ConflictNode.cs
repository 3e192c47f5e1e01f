/*
 * Defines the summary nodes for an item whose versions conflict: a generic node holds one value
 * per version plus its child nodes, and two subclasses fix the value type and the template the
 * client draws. The nodes never change after construction; WithChildren builds a new node with the
 * given children and leaves this one as it was.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.ConflictNodes
{
    /// <summary>
    /// An item changed differently in several versions: one entry per version, in the order of
    /// the versions compared (null where a version lacks the item), with the compared children
    /// below it.
    /// </summary>
    [UsedInTypeScript]
    public class ConflictNode<T> : IConflictDisplayNode
    {
        /// <summary>
        /// A null children argument becomes an empty list; any other sequence is copied into a
        /// list, so later reads of Children always see the same items.
        /// </summary>
        public ConflictNode(IReadOnlyCollection<T> versions, IEnumerable<ISummaryNode> children)
        {
            Versions = versions;
            Children = children?.ToList() ?? new List<ISummaryNode>();
        }

        public IReadOnlyCollection<T> Versions { get; }

        public IEnumerable<ISummaryNode> Children { get; }

        /// <summary>
        /// The name of the client template that draws this node; subclasses override it together
        /// with the TypeScript literal type.
        /// </summary>
        [CustomTypeScriptType("'conflictNode'")] public virtual string TemplateName => "conflictNode";

        /// <summary>
        /// Keeps the same Versions collection and swaps only the children.
        /// </summary>
        public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new ConflictNode<T>(Versions, children);

        /// <summary>
        /// For example, a BooleanConflictNode over three versions prints "BooleanConflictNode: 3
        /// versions".
        /// </summary>
        public override string ToString() => $"{GetType().Name}: {Versions.Count} versions";
    }

    [UsedInTypeScript]
    public class BooleanConflictNode : ConflictNode<bool?>
    {
        /// <summary>
        /// Passes null children, which the base turns into an empty list, so this node is always a
        /// leaf.
        /// </summary>
        public BooleanConflictNode(IReadOnlyCollection<bool?> versions) : base(versions, null)
        {
        }

        [CustomTypeScriptType("'booleanConflictNode'")] public override string TemplateName => "booleanConflictNode";

        /// <summary>
        /// Ignores the given children and returns a fresh leaf with the same versions.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new BooleanConflictNode(Versions);
    }

    [UsedInTypeScript]
    public class CollectionItemRowConflictNode : ConflictNode<string>, ITableRowNode
    {
        public CollectionItemRowConflictNode(IReadOnlyCollection<string> versions, IEnumerable<ISummaryNode> children)
            : base(versions, children)
        {
        }

        /// <summary>The first caption a version has.</summary>
        public string Caption => Versions.FirstOrDefault(v => v != null);

        [CustomTypeScriptType("'collectionItemRowConflictNode'")] public override string TemplateName => "collectionItemRowConflictNode";

        /// <summary>
        /// Keeps the versions, and with them the Caption, and takes the new children.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new CollectionItemRowConflictNode(Versions, children);
    }
}
