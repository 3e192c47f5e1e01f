/*
 * Resource summary node that also carries a database name, which JsonIgnore keeps out of
 * serialized output. WithChildren builds a new node with the same identity fields and the given
 * children.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [UsedInTypeScript]
    public partial class PipelineResourceNode : ResourceNode
    {
        [JsonIgnore]
        public string DatabaseName { get; private set; }

        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new PipelineResourceNode(Id, Name, DatabaseName, Description, IconUrl, children);
        }
    }
}
