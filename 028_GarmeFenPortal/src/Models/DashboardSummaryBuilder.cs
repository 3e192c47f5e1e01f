/*
 * Builds the summary tree for a whole dashboard: its properties followed by three categories,
 * global slicer, global filters and cells. The slicer category lists rows for the dashboard's own
 * global slicer first. It then adds rows for every cell whose resource is a Slicer, each built
 * against that slicer. The cells category hands each resource-bearing leaf cell to the cell
 * builder, which skips slicer cells, so a slicer appears only in the slicer category. Cells are
 * taken from the leaves of the layout tree in their enumeration order.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;

using DashboardText = GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardText;
using SlicerText = GarmeFen.Resources.Slicers.SlicerText;
using ResourceSummaryText = GarmeFen.Portal.Controls.ResourceSummaryText;
using Pelvazo.Query.Connections;
using GarmeFen.Portal.Models.Summaries;

namespace GarmeFen.Portal.Models {
    
    [ImplementationFor(typeof (Dashboard))]
    public class DashboardSummaryBuilder : ResourceSummaryBuilder<Dashboard> {
        private IResourcePropertiesSummaryBuilder propertiesBuilder;
        private IDashboardCellSummaryBuilder dashboardCellSummaryBuilder;
        private IFiltersSummaryBuilder filterSummaryBuilder;
        private ISlicerSummaryBuilder slicerSummaryBuilder;
        private IResourceNodeFactory resourceNodeFactory;

        public DashboardSummaryBuilder(IResourcePropertiesSummaryBuilder propertiesBuilder,
                                       IDashboardCellSummaryBuilder dashboardCellSummaryBuilder,
                                       IFiltersSummaryBuilder filterSummaryBuilder, 
                                       ISlicerSummaryBuilder slicerSummaryBuilder,
                                       IResourceNodeFactory resourceNodeFactory)
        {
            this.propertiesBuilder = propertiesBuilder;
            this.dashboardCellSummaryBuilder = dashboardCellSummaryBuilder;
            this.filterSummaryBuilder = filterSummaryBuilder;
            this.slicerSummaryBuilder = slicerSummaryBuilder;
            this.resourceNodeFactory = resourceNodeFactory;
        }

        protected override IResourceNode Build(Dashboard item, ISummaryResourceProvider resourceProvider) {
            // The factory combines the dashboard and its summary children into the resource node.
            return resourceNodeFactory.Create(item,ResourceSummary(item,resourceProvider));
        }

        private IEnumerable<ISummaryNode> ResourceSummary(Dashboard item, ISummaryResourceProvider resourceProvider) {
            // The three categories are appended even if their child sequences turn out empty. The
            // order here is the display order.
            return propertiesBuilder.Build(item.Properties)
                                    .Append(new CategoryNode(DashboardText.Label_GlobalSlicer,
                                                             Slicers(item,resourceProvider)))
                                    .Append(new CategoryNode(DashboardText.Label_GlobalFilters,
                                                             Filters(item)))
                                    .Append(new CategoryNode(ResourceSummaryText.Label_Cells,
                                                             Cells(item)));
        }

        private IEnumerable<ISummaryNode> Slicers(Dashboard dashboard, ISummaryResourceProvider resourceProvider)
        {
            // Global slicer rows come first, then rows for each slicer cell in layout order.
            return GlobalSlicersSummary(dashboard).Concat(SlicerCellsSummary(dashboard,resourceProvider));
        }

        private IEnumerable<PropertyRowNode> GlobalSlicersSummary(Dashboard dashboard)
        {
            // The dashboard itself is the cube-connection source for its global slicer.
            return SlicerSummary(dashboard, dashboard.GlobalSlicer, dashboard.Properties);
        }

        private IEnumerable<PropertyRowNode> SlicerCellsSummary(Dashboard dashboard, ISummaryResourceProvider resourceProvider)
        {
            // Cells whose resource is null or not a Slicer drop out through OfType. Each slicer
            // cell supplies both the cube connections and the slicer.
            return DashboardCells(dashboard).Select(c=> GetCellResource(dashboard,c,resourceProvider))
                                            .OfType<Slicer>()
                                            .SelectMany(slicer=>SlicerSummary(slicer, slicer, dashboard.Properties));
        }

        /// <summary>
        /// Reads through the supplied resource provider rather than a service, falling back to the
        /// copy stored in the cell info.
        /// </summary>
        private static Resource GetCellResource(Dashboard dashboard, DashboardCell cell, ISummaryResourceProvider resourceProvider)
        {
            var cellInfo = dashboard.CellInformation.GetOrDefault(cell.InstanceId);
            if (cellInfo == null || cellInfo.ResourceReference == null)
            {
                return null;
            }
            // A missing resource reference also gives null, matching the cell builder, which
            // returns early when it is missing.
            return resourceProvider.GetResource(cellInfo.ResourceReference.Id) ?? cellInfo.Resource;
        }

        private IEnumerable<PropertyRowNode> SlicerSummary(IHasCubeConnections hasCubeConnections, Slicer slicer, ResourceProperties dashboardProperties)
        {
            return slicerSummaryBuilder.Build(hasCubeConnections, slicer, dashboardProperties);
        }

        private IEnumerable<ISummaryNode> Filters(Dashboard dashboard) {
            // Global filters are built against the dashboard's own cube connections and
            // properties.
            return filterSummaryBuilder.Build(dashboard,dashboard.GlobalFilters,dashboard.Properties);
        }

        private IEnumerable<ISummaryNode> Cells(Dashboard dashboard) {
            // SelectMany flattens the zero or one node the cell builder yields for each cell.
            return DashboardCells(dashboard)
                .SelectMany(c => dashboardCellSummaryBuilder.Build(dashboard, c));
        }

        private static IEnumerable<DashboardCell> DashboardCells(Dashboard dashboard)
        {
            // Only leaf nodes hold cells, and cells without a resource are dropped before any
            // lookup.
            return dashboard.Layout.RootNode.Leaves().Select(n=>n.Cell).Where(c=>c.HasResource);
        }
    }
}
