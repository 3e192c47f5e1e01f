/*
 * Represents a leaf value with a Value and a Caption, both set from the constructor string, plus
 * an optional Key. Because the properties are init-only, an initializer can set Key or a separate
 * Caption, as in new ValueNode("x") { Key = "k1" }. ValueNodeComparer<T> fixes matching for every
 * ValueNode subtype and leaves subclasses to build the display nodes. Matching and AreSame use Key
 * and Value, but the display nodes show Caption.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public class ValueNode : ISummaryNode
    {
        public ValueNode(string value)
        {
            Value = value;
            // Caption falls back to the value, so it only differs when an initializer sets it.
            Caption = value;
        }

        /// <summary>
        /// JsonIgnore makes Newtonsoft.Json leave Key out of the serialized node, so Key exists
        /// only for matching on the server.
        /// </summary>
        [JsonIgnore]
        public string Key { get; init; }

        public string Value { get; init; }
        public string Caption { get; init; }

        [CustomTypeScriptType("'valueNode'")] public virtual string TemplateName => "valueNode";

        public IEnumerable<ISummaryNode> Children { get { yield break; } }

        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return this;
        }

        public override string ToString()
        {
            return GetType().Name + ": " + Value;
        }
    }

    public abstract class ValueNodeComparer<T> : ISummaryNodeComparer<T> where T : ValueNode
    {
        public abstract IDifferenceDisplayNode CreateDifferenceNode(T @from, T to,
            IReadOnlyCollection<ISummaryNode> comparedChildren);

        public abstract IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<T> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren);

        /// <summary>
        /// Equal Keys that were set win as Exact; a Key that was never set (null) matches nothing.
        /// Otherwise an equal Value gives a Candidate.
        /// </summary>
        public MatchConfidence IsMatch(T from, T to)
        {
            // For example, Keys "k1" and "k1" with Values "a" and "b" give Exact, while two null
            // Keys with Values "a" and "a" fall through to Candidate.
            if (from.Key != null && from.Key == to.Key)
            {
                return MatchConfidence.Exact;
            }

            if (from.Value == to.Value)
            {
                return MatchConfidence.Candidate;
            }

            return MatchConfidence.None;
        }

        public bool AreSame(T from, T to)
        {
            // Only Value counts here, so a node matched by Key whose Value changed comes out as
            // different.
            return from.Value == to.Value;
        }

        public bool AreChildrenOrdered(T node)
        {
            return false;
        }

        public CompareChildren ChildComparison(T node)
        {
            return CompareChildren.Individually;
        }
    }

    public class ValueNodeComparer : ValueNodeComparer<ValueNode>
    {
        public override IDifferenceDisplayNode CreateDifferenceNode(ValueNode from, ValueNode to,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // Captions are shown rather than Values, so a node whose Caption was set separately
            // displays that text.
            return new ValueDiffNode(from.Caption, to.Caption);
        }

        public override IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ValueNode> versions,
            IReadOnlyCollection<ISummaryNode> comparedChildren)
        {
            // A null version becomes a null caption, which keeps each entry at the position of its
            // version.
            return new ValueConflictNode(versions.Select(v => v?.Caption).ToList());
        }
    }
}
