/*
 * Builds summary nodes for a loader source filter held as a mutable group of LoaderClause items.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader
{
    public interface ISourceFilterGroupSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IMutableClauseGroup<LoaderClause> item);
    }
}
