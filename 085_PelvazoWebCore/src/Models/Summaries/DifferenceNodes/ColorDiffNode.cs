/*
 * Carries the before and after ColorNode of a changed color as a leaf difference node, with no
 * children, rendered through the fixed 'colorNode-diff' template key.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries.DifferenceNodes
{
    [UsedInTypeScript]
    public class ColorDiffNode : DiffNode
    {
        public ColorDiffNode(ColorNode from, ColorNode to)
        {
            From = from;
            To = to;
        }

        public ColorNode From { get; }
        public ColorNode To { get; }

        [CustomTypeScriptType("'colorNode-diff'")] public override string TemplateName => "colorNode-diff";

        public override IEnumerable<ISummaryNode> Children => [];
    }
}
