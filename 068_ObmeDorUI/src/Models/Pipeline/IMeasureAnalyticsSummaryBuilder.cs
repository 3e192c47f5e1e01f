/*
 * Builds summary nodes from measure analytics; unlike the attribute builder, it takes no extra
 * flag.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IMeasureAnalyticsSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IMeasureAnalytics analytics);
    }
}
