/*
 * Defines the summary nodes that show a change between two versions: a base that always reports a
 * difference and is a leaf by default, and subclasses that carry the old and new value as text,
 * booleans, text-diff pieces, a resource's name and icon, or a collection row's caption. Each
 * subclass names the client template that draws it. The subclasses that have children rebuild
 * themselves in WithChildren instead of changing in place.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    /// <summary>
    /// A node showing how an item changed from one version to the next; it always marks a
    /// difference. A leaf unless a subclass gives it children.
    /// </summary>
    [UsedInTypeScript]
    public abstract class DiffNode : IDifferenceDisplayNode
    {
        public bool HasDifferences => true;

        public abstract string TemplateName { get; }

        /// <summary>
        /// A new empty collection; ResourceDiffNode and CollectionItemRowDiffNode override this
        /// with their own children.
        /// </summary>
        public virtual IEnumerable<ISummaryNode> Children => [];

        /// <summary>
        /// A leaf has nowhere to put children, so it returns itself unchanged.
        /// </summary>
        public virtual ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => this;

        public override string ToString() => GetType().Name;
    }

    [UsedInTypeScript]
    public class ValueDiffNode : DiffNode
    {
        /// <summary>
        /// Both texts are stored as given, null included.
        /// </summary>
        public ValueDiffNode(string from, string to)
        {
            From = from;
            To = to;
        }

        public string From { get; }
        public string To { get; }

        [CustomTypeScriptType("'valueNode-diff'")] public override string TemplateName => "valueNode-diff";
    }

    [UsedInTypeScript]
    public class BooleanDiffNode : DiffNode
    {
        /// <summary>
        /// Both values are plain bools, so a missing side cannot be shown here.
        /// </summary>
        public BooleanDiffNode(bool from, bool to)
        {
            From = from;
            To = to;
        }

        public bool From { get; }
        public bool To { get; }

        [CustomTypeScriptType("'booleanNode-diff'")] public override string TemplateName => "booleanNode-diff";
    }

    /// <summary>A changed text: the old text's pieces (kept and deleted) and the new text's (kept and inserted).</summary>
    [UsedInTypeScript]
    public class StringDiffNode : DiffNode
    {
        /// <summary>
        /// Keeps the two piece sequences of the diff; the diff object itself is not stored.
        /// </summary>
        public StringDiffNode(LegacyStringDiff diff)
        {
            FromDiffs = diff.From;
            ToDiffs = diff.To;
        }

        public IEnumerable<DiffMatchPatch.Diff> FromDiffs { get; }
        public IEnumerable<DiffMatchPatch.Diff> ToDiffs { get; }

        [CustomTypeScriptType("'stringNode-diff'")] public override string TemplateName => "stringNode-diff";
    }

    [UsedInTypeScript]
    public class ResourceDiffNode : DiffNode
    {
        /// <summary>
        /// A null children argument becomes an empty list; other sequences are copied into a list.
        /// </summary>
        public ResourceDiffNode(string fromName, string toName, string fromIconUrl, string toIconUrl, IEnumerable<ISummaryNode> children)
        {
            FromName = fromName;
            ToName = toName;
            FromIconUrl = fromIconUrl;
            ToIconUrl = toIconUrl;
            Children = children?.ToList() ?? new List<ISummaryNode>();
        }

        public string FromName { get; }
        public string ToName { get; }
        public string FromIconUrl { get; }
        public string ToIconUrl { get; }

        public override IEnumerable<ISummaryNode> Children { get; }

        [CustomTypeScriptType("'resourceNode-diff'")] public override string TemplateName => "resourceNode-diff";

        /// <summary>
        /// Keeps both names and both icon URLs and swaps only the children.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) =>
            new ResourceDiffNode(FromName, ToName, FromIconUrl, ToIconUrl, children);
    }

    [UsedInTypeScript]
    public class CollectionItemRowDiffNode : DiffNode, ITableRowNode
    {
        /// <summary>
        /// Children are copied the same way as in ResourceDiffNode: null becomes an empty list.
        /// </summary>
        public CollectionItemRowDiffNode(string fromCaption, string toCaption, IEnumerable<ISummaryNode> children)
        {
            FromCaption = fromCaption;
            ToCaption = toCaption;
            Children = children?.ToList() ?? new List<ISummaryNode>();
        }

        public string FromCaption { get; }
        public string ToCaption { get; }

        /// <summary>The row is listed under its new caption.</summary>
        public string Caption => ToCaption;

        public override IEnumerable<ISummaryNode> Children { get; }

        [CustomTypeScriptType("'collectionItemRowNode-diff'")] public override string TemplateName => "collectionItemRowNode-diff";

        /// <summary>
        /// Keeps both captions and swaps only the children.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) =>
            new CollectionItemRowDiffNode(FromCaption, ToCaption, children);
    }
}
