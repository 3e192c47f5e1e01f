/*
 * A summary conflict node over string name versions for a step column, holding those versions and
 * the child nodes beneath them. It renders with a collapsible template plus a separate header
 * template, both given by fixed strings mirrored as TypeScript literal types.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.ConflictNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepColumnConflictNode : ConflictNode<string>
    {
        public StepColumnConflictNode(IReadOnlyCollection<string> nameVersions, IEnumerable<ISummaryNode> children) : base(nameVersions, children)
        {
        }

        /// <summary>
        /// Serialized under the $HeaderTemplate key so the client can pick the header template.
        /// </summary>
        [JsonProperty("$HeaderTemplate")]
        [CustomTypeScriptType("'stepColumnConflictNodeHeader'")]
        public string HeaderTemplateName => "stepColumnConflictNodeHeader";

        [CustomTypeScriptType("'collapsibleNode'")]
        public override string TemplateName => "collapsibleNode";

        /// <summary>
        /// Keeps the same name versions, so only the children change.
        /// </summary>
        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new StepColumnConflictNode(Versions, children);
        }
    }
}
