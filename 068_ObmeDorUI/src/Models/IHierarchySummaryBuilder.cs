/*
 * Builds one summary node from hierarchy analytics and a pipeline table schema.
 */
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models
{
    public interface IHierarchySummaryBuilder
    {
        ISummaryNode Build(IHierarchyAnalytics analytics, IPipelineTableSchema pipelineSchema);
    }
}
