/*
 * Turns a loader's LoaderGlobalDateFilterSettings into a sequence of summary nodes.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader
{
    public interface IGlobalDateFilterSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(LoaderGlobalDateFilterSettings globalDateFilterSettings);
    }
}
