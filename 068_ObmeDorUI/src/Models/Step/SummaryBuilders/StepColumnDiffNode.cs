/*
 * Difference node for one step column. It carries the column's from and to names and the compared
 * child nodes, serialized for a TypeScript front end.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.DifferenceNodes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepColumnDiffNode : DiffNode
    {
        private readonly IEnumerable<ISummaryNode> children;

        public StepColumnDiffNode(string fromName,
                                  string toName,
                                  IEnumerable<ISummaryNode> children)
        {
            this.children = children;

            FromName = fromName;
            ToName = toName;
        }

        public string FromName { get; private set; }
        public string ToName { get; private set; }

        /// <summary>
        /// The node renders with the generic collapsible template. Its header uses a separate
        /// template whose name is serialized under the "$HeaderTemplate" JSON key.
        /// </summary>
        [CustomTypeScriptType("'collapsibleNode'")]
        public override string TemplateName => "collapsibleNode";

        [CustomTypeScriptType("'stepColumnDiffNodeHeader'")]
        [JsonProperty("$HeaderTemplate")]
        public string HeaderTemplateName => "stepColumnDiffNodeHeader";

        /// <summary>
        /// Children returns the sequence passed to the constructor as it is, so a deferred sequence
        /// is evaluated again on each enumeration.
        /// </summary>
        public override IEnumerable<ISummaryNode> Children => children;
    }
}
