/*
 * Analytics name provider that changes nothing. Both the dimension name and the measure group name
 * are the pipeline's derived database name exactly as stored.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using ObmeDor.Core.DomainModel.Pipelines;

    public class NonSanitizedPipelineAnalyticsNameProvider : ISanitizedPipelineAnalyticsNameProvider
    {
        public string SanitizedDimensionName(IPipeline pipeline)
        {
            return pipeline.DerivedPipelineName.Database.Value;
        }

        public string SanitizedMeasureGroupName(IPipeline pipeline)
        {
            return pipeline.DerivedPipelineName.Database.Value;
        }
    }
}
