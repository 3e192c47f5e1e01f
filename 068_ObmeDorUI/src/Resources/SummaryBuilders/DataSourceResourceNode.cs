/*
 * Summary node for a data source that also carries a package id, which is kept out of JSON output,
 * and that keeps this id when it is rebuilt with new children.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [UsedInTypeScript]
    public partial class DataSourceResourceNode : ResourceNode
    {
        [JsonIgnore]
        public string PackageId { get; private set; }

        public override ISummaryNode WithChildren(IEnumerable<ISummaryNode> children)
        {
            return new DataSourceResourceNode(Id, Name, PackageId, Description, IconUrl, children);
        }
    }
}
