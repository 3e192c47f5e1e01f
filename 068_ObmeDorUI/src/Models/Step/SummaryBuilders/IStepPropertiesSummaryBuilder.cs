/*
 * Contract that builds property rows from one step state and nothing else.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IStepPropertiesSummaryBuilder
{
    IEnumerable<PropertyRowNode> Build(IStepState step);
}
