using System;
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    // The constructor of PipelineResourceNode (PipelineResourceNode.cs), as its callers
    // (BasePipelineResourceSummaryBuilder, WithChildren) pass it: id, name, database name,
    // description, icon and child nodes. The resource type is not passed, so Type is left unset.
    public partial class PipelineResourceNode
    {
        public PipelineResourceNode(Guid id, string name, string databaseName, string description, string iconUrl, IEnumerable<ISummaryNode> children)
            : base(id, name, description, null, iconUrl, children)
        {
            DatabaseName = databaseName;
        }
    }
}
