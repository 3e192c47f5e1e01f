/*
 * Builds summary nodes for one relationship state, given the primary key pipeline resource and the
 * table schemas of both key sides.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface IRelationshipSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IRelationshipState item, IPipelineResource primaryKey, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema);
    }
}
