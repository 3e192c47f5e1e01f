/*
 * Builds one summary node for a many-to-many relationship state, using the shared pipeline summary
 * context.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface IManyToManyRelationshipSummaryBuilder
    {
        ISummaryNode Build(IManyToManyRelationshipState relationship, PipelineSummaryContext context);
    }
}
