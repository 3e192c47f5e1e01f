/*
 * Contract that renders a mutable group of filter clauses as summary nodes, with the step's table
 * schema passed alongside the group.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IFilterClauseGroupSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(IMutableClauseGroup<Clause> item, IPipelineTableSchema stepSchema);
}
