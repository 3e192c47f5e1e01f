/*
 * Contract that builds property rows for a step from its state, its table schema and the pipeline
 * summary context.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IStepSchemaSummaryBuilder
{
    IEnumerable<PropertyRowNode> Build(IStepState step, IPipelineTableSchema stepSchema, PipelineSummaryContext context);
}
