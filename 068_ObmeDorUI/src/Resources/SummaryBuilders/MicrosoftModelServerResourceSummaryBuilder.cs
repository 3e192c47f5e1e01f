/*
 * Builds the summary node for a Microsoft model server resource. The node itself comes from the
 * node factory, and its children are the resource property nodes followed by the cube-server nodes
 * and then the warehouse-server nodes. The organization id is resolved once from the resource
 * properties and handed to both the cube and the warehouse builders.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.ModelServer;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources.SummaryBuilders
{
    [ImplementationFor(typeof(MicrosoftModelServerResource))]
    public class MicrosoftModelServerResourceSummaryBuilder : ResourceSummaryBuilder<MicrosoftModelServerResource>
    {
        private readonly IResourcePropertiesSummaryBuilder _propertiesBuilder;
        private readonly IResourceNodeFactory _resourceNodeFactory;
        private readonly IWarehouseServerSummaryBuilder _warehouseServerSummaryBuilder;
        private readonly ICubeServerSummaryBuilder _cubeServerSummaryBuilder;
        private readonly IResourceOrganizationResolver _organizationResolver;

        public MicrosoftModelServerResourceSummaryBuilder(
            IResourcePropertiesSummaryBuilder propertiesBuilder,
            IResourceNodeFactory resourceNodeFactory,
            IWarehouseServerSummaryBuilder warehouseServerSummaryBuilder,
            ICubeServerSummaryBuilder cubeServerSummaryBuilder,
            IResourceOrganizationResolver organizationResolver)
        {
            _propertiesBuilder = propertiesBuilder;
            _resourceNodeFactory = resourceNodeFactory;
            _warehouseServerSummaryBuilder = warehouseServerSummaryBuilder;
            _cubeServerSummaryBuilder = cubeServerSummaryBuilder;
            _organizationResolver = organizationResolver;
        }

        protected override IResourceNode Build(MicrosoftModelServerResource item, ISummaryResourceProvider resourceProvider)
        {
            return _resourceNodeFactory.Create(item, ResourceSummary(item));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(MicrosoftModelServerResource resource)
        {
            var modelServer = resource.Data;
            // Resolved once, so the cube and warehouse summaries are built against the same
            // organization.
            var organizationId = _organizationResolver.OrganizationId(resource.Properties);
            // The resulting order is fixed: properties first, then the Cube part of Data, then the
            // Warehouse part. Concat joins the three sequences lazily, so their nodes are read
            // only when the summary is enumerated.
            return _propertiesBuilder.Build(resource.Properties)
                .Concat(_cubeServerSummaryBuilder.Build(modelServer.Cube, organizationId))
                .Concat(_warehouseServerSummaryBuilder.Build(modelServer.Warehouse, organizationId));
        }
    }
}
