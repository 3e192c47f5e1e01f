/*
 * Builds one summary node for a cube relationship mapping, given the table schemas on its foreign
 * key and primary key sides.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface ICubeRelationshipMappingSummaryBuilder
    {
        ISummaryNode Build(ICubeRelationshipMapping mapping, IPipelineTableSchema foreignKeySchema, IPipelineTableSchema primaryKeySchema);
    }
}
