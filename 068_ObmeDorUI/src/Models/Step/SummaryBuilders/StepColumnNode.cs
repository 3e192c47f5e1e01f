/*
 * Defines a summary node for one step column that starts collapsed and is drawn with the
 * "stepColumnNodeHeader" template. It carries an id, a display name and a database name alongside
 * its child nodes, and WithChildren rebuilds the node around new children while keeping those
 * three values.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders
{
    [UsedInTypeScript]
    public class StepColumnNode : CollapsibleNode
    {
        public StepColumnNode(string id, string displayName, string databaseName, IEnumerable<ISummaryNode> children)
            : base(children)
        {
            Id = id;
            Name = displayName;
            DatabaseName = databaseName;
        }

        /// <summary>
        /// Id and DatabaseName are JsonIgnore, so only Name is serialized. The comparer still reads
        /// all three on the server side.
        /// </summary>
        [JsonIgnore]
        public string Id { get; private set; }

        public string Name { get; private set; }

        [JsonIgnore]
        public string DatabaseName { get; private set; }

        [CustomTypeScriptType("'stepColumnNodeHeader'")]
        public override string HeaderTemplateName { get => "stepColumnNodeHeader"; }

        public override bool IsInitiallyExpanded => false;

        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children) => new StepColumnNode(Id, Name, DatabaseName, children);
    }
}
