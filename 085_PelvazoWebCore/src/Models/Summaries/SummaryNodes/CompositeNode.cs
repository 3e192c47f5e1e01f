/*
 * Base for nodes whose only state is a child sequence. Subclasses supply TemplateName and
 * WithChildren, and ToString reports the child count.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Models.Summaries.SummaryNodes
{
    [UsedInTypeScript]
    public abstract class CompositeNode : ISummaryNode
    {
        public abstract string TemplateName { get; }


        public abstract ISummaryNode WithChildren(IEnumerable<ISummaryNode> children);

        protected CompositeNode(IEnumerable<ISummaryNode> children)
        {
            Children = children;
        }

        public IEnumerable<ISummaryNode> Children { get; }

        public override string ToString()
        {
            // Count() enumerates Children every time ToString runs.
            return $"{GetType().Name}: {Children.Count()} items";
        }
    }
}
