/*
 * Derives a sanitized dimension name and a sanitized measure-group name from a pipeline, one
 * string per method.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface ISanitizedPipelineAnalyticsNameProvider
    {
        string SanitizedDimensionName(IPipeline pipeline);

        string SanitizedMeasureGroupName(IPipeline pipeline);
    }
}
