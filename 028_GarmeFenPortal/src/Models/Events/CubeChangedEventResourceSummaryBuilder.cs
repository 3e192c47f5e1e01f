/*
 * Builds the summary tree for a cube-changed event as one resource node. That node wraps the
 * event's common property nodes, followed by the nodes that describe its cube connection when the
 * event has one. The node list is a lazy iterator, so neither sub-builder runs until the sequence
 * is enumerated.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Events;
using GarmeFen.Resources.Events;
using Pelvazo.Query;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace GarmeFen.Portal.Models.Events;

[ImplementationFor(typeof(CubeChangedEvent))]
public class CubeChangedEventResourceSummaryBuilder : ResourceSummaryBuilder<CubeChangedEvent>
{
    private readonly IResourcePropertiesSummaryBuilder propertiesBuilder;
    private readonly ICubeConnectionInfoSummaryBuilder cubeSummaryBuilder;
    private readonly ResourceNodeFactory resourceNodeFactory;

    public CubeChangedEventResourceSummaryBuilder
    (
        IResourcePropertiesSummaryBuilder propertiesBuilder,
        ICubeConnectionInfoSummaryBuilder cubeSummaryBuilder,
        ResourceNodeFactory resourceNodeFactory
    )
    {
        this.propertiesBuilder = propertiesBuilder;
        this.cubeSummaryBuilder = cubeSummaryBuilder;
        this.resourceNodeFactory = resourceNodeFactory;
    }

    protected override IResourceNode Build(CubeChangedEvent item, ISummaryResourceProvider resourceProvider)
    {
        return resourceNodeFactory.Create(item, ResourceSummary(item));
    }

    private IEnumerable<ISummaryNode> ResourceSummary(CubeChangedEvent item)
    {
        foreach (ISummaryNode node in propertiesBuilder.Build(item.Properties))
            yield return node;

        // A null connection only leaves out the connection nodes; the property nodes have already
        // been yielded at this point.
        if (item.Connection is not null)
        {
            foreach (ISummaryNode cubeNode in cubeSummaryBuilder.Build(item.Connection))
                yield return cubeNode;
        }
    }
}
