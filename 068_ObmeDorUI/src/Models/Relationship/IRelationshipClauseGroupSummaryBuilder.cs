/*
 * Builds summary nodes for a clause group of relationship clause states, given the table schemas
 * on the foreign key and primary key sides.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface IRelationshipClauseGroupSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IClauseGroupState<IRelationshipClauseState> item, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema);
    }
}
