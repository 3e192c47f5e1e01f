/*
 * Turns a sequence of user pipeline indexes into property row nodes rather than general summary
 * nodes.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IIndexSummaryBuilder
    {
        IEnumerable<PropertyRowNode> Build(IEnumerable<IUserPipelineIndex> indexes);
    }
}
