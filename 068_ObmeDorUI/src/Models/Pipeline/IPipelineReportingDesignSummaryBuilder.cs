/*
 * Builds reporting design summary nodes from a pipeline analytics object.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IPipelineReportingDesignSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IPipelineAnalytics item);
    }
}
