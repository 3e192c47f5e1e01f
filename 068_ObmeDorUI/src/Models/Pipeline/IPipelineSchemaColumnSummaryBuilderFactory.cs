/*
 * Creates a schema column summary builder for a given pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineSchemaColumnSummaryBuilderFactory
    {
        IPipelineSchemaColumnSummaryBuilder Create(IPipeline pipeline);
    }
}
