/*
 * Builds one summary node for a reference relationship from the chain it passes through: an
 * intermediate relationship and pipeline, then a dimension relationship and pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Relationship
{
    public interface IReferenceRelationshipSummaryBuilder
    {
        ISummaryNode Build(
            IReferenceRelationshipState relationship,
            IRelationshipState intermediateRelationship,
            IPipelineResource intermediatePipeline,
            IRelationshipState dimensionRelationship,
            IPipelineResource dimensionPipeline);
    }
}
