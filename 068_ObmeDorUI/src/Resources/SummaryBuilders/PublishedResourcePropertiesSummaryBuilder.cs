/*
 * Produces summary nodes for a published sub-resource: a description entry when one is set and a
 * tags entry when explicit tags exist. Either entry may be absent, so the sequence can be empty.
 */
using System.Linq;
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    public class PublishedResourcePropertiesSummaryBuilder : IPublishedResourcePropertiesSummaryBuilder
    {
        public IEnumerable<ISummaryNode> Build<T>(PublishedSubResource<T> resource)
        {
            var props = resource.Properties;
            if (props.Description.IsNotEmpty()) {
                yield return new PropertyNode(ModellerText.Description,
                    new StringNode(props.Description.Value));
            }
            if (resource.ExplicitTagList.Any()) {
                // Each tag becomes its own value node inside a single inline list.
                yield return new PropertyNode(ModellerText.Tags,
                    new InlineListNode(true, resource.ExplicitTagList.Select(t => new ValueNode(t))));
            }
      }
    }
}
