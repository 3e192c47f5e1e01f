/*
 * Difference node for a whole step. StepNodeComparer creates it with the from and to step names
 * and the child nodes it has already compared.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepDiffNode : DiffNode
    {
        private readonly IEnumerable<ISummaryNode> comparedChildren;

        public StepDiffNode(string fromName, string toName, IEnumerable<ISummaryNode> comparedChildren)
        {
            this.comparedChildren = comparedChildren;

            FromName = fromName;
            ToName = toName;
        }

        public string FromName { get; private set; }
        public string ToName { get; private set; }

        /// <summary>
        /// The string literal type ties the TypeScript side to the exact "stepDiffNode" template
        /// name.
        /// </summary>
        [CustomTypeScriptType("'stepDiffNode'")]
        public override string TemplateName => "stepDiffNode";

        public override IEnumerable<ISummaryNode> Children => comparedChildren;
    }
}
