/*
 * Builds a single summary node covering a pipeline state's relationships, using the pipeline
 * summary context.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface IRelationshipsSummaryBuilder
    {
        ISummaryNode Build(IPipelineState pipeline, PipelineSummaryContext context);
    }
}
