using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface IAccumulatedSchemaGenerator
{
    // includes columns from all steps up to and including the last step in the pipeline
    IPipelineTableSchema GenerateAccumulatedStepSchema(IPipeline pipeline);
    /// <summary>
    /// Schema of the whole pipeline, as distinct from the accumulated step schema above.
    /// </summary>
    IPipelineTableSchema GenerateAccumulatedPipelineSchema(IPipeline pipeline);
}
