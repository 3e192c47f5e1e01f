/*
 * Declares a summary tree node that names its template and can produce a node holding a given set
 * of children.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Collections.Trees;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public interface ISummaryNode : ITreeNode<ISummaryNode>
    {
        string TemplateName { get; }

        ISummaryNode WithChildren(IEnumerable<ISummaryNode> children);
    }
}
