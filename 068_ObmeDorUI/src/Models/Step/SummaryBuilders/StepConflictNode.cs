/*
 * A summary conflict node for a step, carrying its name versions and child nodes and rendered with
 * the stepConflictNode template, whose name is mirrored as a TypeScript literal type.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepConflictNode : ConflictNode<string>
    {
        public StepConflictNode(IReadOnlyCollection<string> nameVersions, IEnumerable<ISummaryNode> children) : base(nameVersions, children)
        {
        }

        [CustomTypeScriptType("'stepConflictNode'")]
        public override string TemplateName => "stepConflictNode";

        /// <summary>
        /// Rebuilds with the same versions and the new children.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new StepConflictNode(Versions, children);
        }
    }
}
