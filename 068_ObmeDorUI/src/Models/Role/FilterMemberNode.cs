using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Role
{
    /// <summary>
    /// This is a tree node with exactly one child, the node holding the descriptive name. Id and
    /// Node are left out of the JSON output.
    /// </summary>
    [UsedInTypeScript]
    public class FilterMemberNode : ISummaryNode, ITreeNode<ISummaryNode>
    {
        /// <param name="id">The ID of the hierarchy, dimension, or measure group that this filter member belongs to.</param>
        /// <param name="memberType">The type of member that this filter member belongs to (hierarchy, dimension, or measure group).</param>
        /// <param name="node">The ISummaryNode that represents the descriptive name of this filter member.</param>
        public FilterMemberNode(string id, FilterMemberType memberType, ISummaryNode node)
        {
            Id = id;
            MemberType = memberType;
            Node = node;
        }

        [JsonIgnore]
        public string Id { get; private set; }

        public FilterMemberType MemberType { get; private set; }

        [JsonIgnore]
        public ISummaryNode Node { get; private set; }

        public IEnumerable<ISummaryNode> Children
        {
            // Children always yields exactly one item, which is Node.
            get { yield return Node; }
        }

        /// <see cref="ISummaryNode.TemplateName" />
        [CustomTypeScriptType("'filterMemberNode'")]
        public string TemplateName => "filterMemberNode";

        /// <see cref="ISummaryNode.WithChildren" />
        public ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) =>
            new FilterMemberNode(Id, MemberType, children.Single());
    }

    /// <see cref="FilterMemberNode" />
    public class FilterMemberNodeComparer : SummaryNodeComparer<FilterMemberNode>
    {
        public override MatchConfidence IsMatch(FilterMemberNode from, FilterMemberNode to)
        {
            // Two filter members match only when both Id and MemberType are equal. The descriptive
            // child node is not compared.
            if (from.Id != to.Id || from.MemberType != to.MemberType) return MatchConfidence.None;

            return MatchConfidence.Exact;
        }
    }
}
