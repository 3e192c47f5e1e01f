/*
 * Contract returning one step node built from a step state, its table schema and the summary
 * context.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.UI.Models.Pipeline;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IStepSummaryBuilder
{
    StepNode Build(IStepState step, IPipelineTableSchema stepSchema, PipelineSummaryContext context);
}
