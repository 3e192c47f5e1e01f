/*
 * Builds summary nodes from an attribute analytics object, taking an alwaysIncludeKeys flag as a
 * second input.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Pipeline
{
    public interface IAttributeAnalyticsSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build(IAttributeAnalytics analytics, bool alwaysIncludeKeys);
    }
}
