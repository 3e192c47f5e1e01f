/*
 * Summarises a resource-changed event as its property nodes followed by a Resources category
 * holding one inline list of references to the resources the event lists. Each reference id is
 * resolved through the summary resource provider passed to Build, and only resources that provider
 * returns appear.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Events;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Resources.Events;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ControlText = GarmeFen.Portal.Controls.ResourceSummaryText;

namespace GarmeFen.Portal.Models.Events;

[ImplementationFor(typeof(ResourceChangedEvent))]
public class ResourceChangedEventSummaryBuilder : ResourceSummaryBuilder<ResourceChangedEvent>
{
    private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;
    private readonly IResourceNodeFactory nodeFactory;
    private readonly IResourceReferenceSummaryBuilder resourceReferenceBuilder;


    public ResourceChangedEventSummaryBuilder
    (
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        IResourceNodeFactory resourceNodeFactory,
        IResourceReferenceSummaryBuilder resourceReferenceBuilder
    )
    {
        this.propertiesBuilder = propertiesBuilder;
        nodeFactory = resourceNodeFactory;
        this.resourceReferenceBuilder = resourceReferenceBuilder;
    }

    protected override IResourceNode Build(ResourceChangedEvent item, ISummaryResourceProvider resourceProvider)
    {
        return nodeFactory.Create(item, SummaryNodes(item, resourceProvider));
    }

    private IEnumerable<ISummaryNode> SummaryNodes(ResourceChangedEvent item, ISummaryResourceProvider resourceProvider)
    {
        foreach (ISummaryNode node in propertiesBuilder.Build(item.Properties))
            yield return node;

        // The category is added even when no reference resolves, in which case it holds an empty
        // inline list.
        yield return new CategoryNode(ControlText.Label_Resources, [
            new InlineListNode(false, ResourceReferenceSummary(item, resourceProvider)),
        ]);
    }

    /// <summary>
    /// Ids the provider resolves to null are dropped by NotNull. Each resolved resource is wrapped
    /// in a MemoryResourceReference and handed to the reference builder together with the event's
    /// own properties, which serve as the referencing resource.
    /// </summary>
    private IEnumerable<ISummaryNode> ResourceReferenceSummary(
        ResourceChangedEvent item,
        ISummaryResourceProvider resourceProvider
    ) =>
        item.Resources
            .Select(reference => resourceProvider.GetResource(reference.Id))
            .NotNull()
            .Select(r => new MemoryResourceReference(r))
            .SelectMany(r => resourceReferenceBuilder.Build(item.Properties, r));
}
