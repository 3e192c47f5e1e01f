/*
 * Contract turning a column id and its union settings, read in a pipeline summary context, into
 * summary nodes.
 */
using System.Collections.Generic;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IUnionSettingsSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(ColumnId id, UnionSettings settings, PipelineSummaryContext context);
}
