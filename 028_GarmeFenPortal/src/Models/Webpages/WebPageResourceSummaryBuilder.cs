/*
 * Builds the summary tree node for a webpage resource. The node holds the resource's general
 * properties followed by one extra property node with the page URL, labelled with the URL resource
 * text.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Resources;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using System.Linq;

namespace GarmeFen.Portal.Models.Webpages;

[ImplementationFor(typeof(Webpage))]
public class WebPageResourceSummaryBuilder
    : ResourceSummaryBuilder<Webpage>
{
    private readonly IResourcePropertiesSummaryBuilder
        _propertiesBuilder;

    private readonly IResourceNodeFactory
        _resourceNodeFactory;

    public WebPageResourceSummaryBuilder(
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        IResourceNodeFactory resourceNodeFactory)
    {
        _propertiesBuilder = propertiesBuilder;
        _resourceNodeFactory = resourceNodeFactory;
    }

    protected override IResourceNode Build(
        Webpage item,
        ISummaryResourceProvider resourceProvider)
    {
        // Append places the URL node after all the property nodes, so the URL always comes last in
        // the list. Append produces a new sequence and leaves the properties builder's output
        // unchanged.
        return
            _resourceNodeFactory.Create(item,
                _propertiesBuilder.Build(item.Properties)
                    .Append(
                        new PropertyNode(
                            ResourceControlText.Label_Url,
                            new StringNode(item.Url))));
    }
}
