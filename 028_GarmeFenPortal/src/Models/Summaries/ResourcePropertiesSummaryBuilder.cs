/*
 * Produces the summary nodes that every resource type shares: a description node when the
 * description is not empty, and a tags node when there is at least one tag. A resource with
 * neither yields no nodes. It is registered as a single shared instance of the properties-builder
 * interface.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceManagement;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Models.Summaries;

[SingleInstance(As = [typeof(IResourcePropertiesSummaryBuilder)])]
public class ResourcePropertiesSummaryBuilder : IResourcePropertiesSummaryBuilder
{
    public IEnumerable<ISummaryNode> Build(ResourceProperties item)
    {
        if (item.Description.IsNotEmpty())
        {
            yield return new PropertyNode(
                ControlText.Label_Description,
                [new StringNode(item.Description.Value)]
            );
        }
        
        // Tags render as one inline list with one value node per tag, in list order.
        if (item.TagList.Any())
            yield return new PropertyNode(
                ResourcePropertiesText.Label_Tags,
                [new InlineListNode(true, item.TagList.Select(t => new ValueNode(t)!))]
            );
    }
}
