using System;
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    // The constructor of DataSourceResourceNode (DataSourceResourceNode.cs), as its callers
    // (BaseDataSourceResourceSummaryBuilder, WithChildren) pass it: id, name, package id,
    // description, icon and child nodes. The resource type is not passed, so Type is left unset.
    public partial class DataSourceResourceNode
    {
        public DataSourceResourceNode(Guid id, string name, string packageId, string description, string iconUrl, IEnumerable<ISummaryNode> children)
            : base(id, name, description, null, iconUrl, children)
        {
            PackageId = packageId;
        }
    }
}
