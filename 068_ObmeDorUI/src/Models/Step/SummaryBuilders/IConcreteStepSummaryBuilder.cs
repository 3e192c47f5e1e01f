/*
 * Contract that produces property rows for one step state, given the summary context of its
 * pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Models.Pipeline;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IConcreteStepSummaryBuilder
{
    IEnumerable<PropertyRowNode> Build(IStepState step, PipelineSummaryContext context);
}
