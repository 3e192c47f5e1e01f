/*
 * Builds summary nodes from a published sub-resource of any data type T.
 */
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public interface IPublishedResourcePropertiesSummaryBuilder
    {
        IEnumerable<ISummaryNode> Build<T>(PublishedSubResource<T> resource);
    }
}
