/*
 * One contract turns a column id, together with a summary resource provider, into a sequence of
 * summary nodes.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

public interface IColumnSettingsSummaryBuilder
{
    IEnumerable<ISummaryNode> Build(ColumnId columnId, ISummaryResourceProvider resourceProvider);
}
