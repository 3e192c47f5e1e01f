/*
 * Turns one dashboard cell into at most one DashboardCellNode describing the resource the cell
 * shows. Build looks up the cell's info by instance id and then loads the referenced resource. It
 * yields nothing for cells with no info, no reference, no resource, or a slicer resource. The
 * node's children are a resource reference summary, followed by filter and slicer categories when
 * the resource has cube connections. The reference summary appears only for non-embedded cells
 * that have a distinct visible title.
 */
using GarmeFen.Core.Resources;
using System.Collections.Generic;
using Pelvazo.Collections;
using System.Linq;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models;
using GarmeFen.Resources.Slicers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using GarmeFen.Portal.Models.Summaries;
using Pelvazo.Text;


namespace GarmeFen.Portal.Models
{
    public class DashboardCellSummaryBuilder : IDashboardCellSummaryBuilder
    {
        private IInsecureResourceService insecureResourceService;
        private IResourceIconProvider iconProvider;
        private FiltersSummaryBuilder filtersSummaryBuilder;
        private ISlicerSummaryBuilder slicersSummaryBuilder;
        private IResourceReferenceSummaryBuilder resourceReferenceSummaryBuilder;

        public DashboardCellSummaryBuilder(IInsecureResourceService insecureResourceService,
                                           IResourceIconProvider iconProvider, 
                                           FiltersSummaryBuilder filtersSummaryBuilder, 
                                           ISlicerSummaryBuilder slicersSummaryBuilder,
                                           IResourceReferenceSummaryBuilder resourceReferenceSummaryBuilder) 
        {
            this.insecureResourceService = insecureResourceService;
            this.iconProvider = iconProvider;
            this.filtersSummaryBuilder = filtersSummaryBuilder;
            this.slicersSummaryBuilder = slicersSummaryBuilder;
            this.resourceReferenceSummaryBuilder = resourceReferenceSummaryBuilder;
        }

        public IEnumerable<ISummaryNode> Build([NotNull] Dashboard dashboard, [NotNull] DashboardCell dashboardCell)
        {
            // GetOrDefault gives null for a cell with no stored info, and the sequence then ends
            // empty.
            IDashboardCellInfo item = dashboard.CellInformation.GetOrDefault(dashboardCell.InstanceId);
            if (item == null || item.ResourceReference == null) {
                yield break;
            }
            // Prefers the resource the service returns for the reference id. The copy held in the
            // cell info is used only when the service gives null.
            Resource cellResource = insecureResourceService.GetResourceForRead(item.ResourceReference.Id)
                                    ?? item.Resource;
            // Slicer cells are left out here; the dashboard builder lists them under its global
            // slicer category instead.
            if (cellResource == null || cellResource is Slicer) {
                yield break;
            }
            string typeName = ResourceTypeManager.GetLocalizedResourceTypeName(cellResource.ResourceTypeName);
            string icon = iconProvider.GetIconClass(cellResource.Properties);
            // Example: with titles shown, CellTitle "Sales Q1" and ResourceName "Sales", the name
            // is "Sales Q1". With titles hidden, or with the title equal to "Sales", the resource
            // name is used.
            string matchName = IsCellTitleSet(dashboard.Layout, dashboardCell) ? dashboardCell.CellTitle : dashboardCell.ResourceName;
            var resourceReferenceSummary = GetResourceReferenceSummary(dashboard, dashboardCell, item);
            IEnumerable<ISummaryNode> filtersAndSlicersSummaries = GetFiltersAndSlicersSummary(cellResource, item, dashboard.Properties);
            yield return new DashboardCellNode(matchName, cellResource.FolderPath, typeName, icon, resourceReferenceSummary.Concat(filtersAndSlicersSummaries));
        }

        private IEnumerable<ISummaryNode> GetResourceReferenceSummary(Dashboard dashboard,
                                                                      DashboardCell dashboardCell,
                                                                      IDashboardCellInfo item)
        {
            // Embedded references, and cells whose visible name is just the resource name, get an
            // empty sequence so the Concat in Build still works.
            if (item.ResourceReference.ReferenceType == ResourceReferenceType.Embedded
                || !IsCellTitleSet(dashboard.Layout, dashboardCell)) {
                return Enumerable.Empty<ISummaryNode>();
            }
            return resourceReferenceSummaryBuilder.Build(dashboard.Properties, item.ResourceReference);
        }

        private static bool IsCellTitleSet(DashboardLayout layout, DashboardCell dashboardCell)
        {
            // A title counts only when the layout shows titles, the title is not empty, and it
            // differs from the resource name.
            return layout.ShowTitles  &&
                   !dashboardCell.CellTitle.IsNullOrEmpty() &&
                   dashboardCell.CellTitle != dashboardCell.ResourceName;
        }

        private IEnumerable<ISummaryNode> GetFiltersAndSlicersSummary(Resource cellResource, IDashboardCellInfo item, ResourceProperties dashboardProperties)
        {
            // Resources without cube connections have no filters or slicers to summarize, so no
            // categories are added.
            var cubeResource = cellResource as IHasCubeConnections;
            if (cubeResource==null)
            {
                yield break;
            }
            // ToList materializes the rows once, so Any and the CategoryNode do not each enumerate
            // the builder's result.
            var filterSummaries = filtersSummaryBuilder.Build(cubeResource, item.Filters, dashboardProperties).ToList();
            // An empty filter category is omitted rather than shown with no rows.
            if (filterSummaries.Any())
            {
                yield return new CategoryNode(ResourceControlText.Label_Filters, filterSummaries);
            }
            // A cell with no slicers set, or with no readable slicer resource, skips the slicer
            // category.
            var cellSlicer = item.Slicers?.ResourceForRead;
            if (cellSlicer != null)
            {
                var slicerSummaries = slicersSummaryBuilder.Build(cubeResource, cellSlicer, dashboardProperties).ToList();
                if (slicerSummaries.Any()) {
                    // Slicer rows are wrapped in a TableNode inside the category, unlike the
                    // filter rows.
                    yield return new CategoryNode(ResourceControlText.Label_Slicers, 
                                                  new TableNode(slicerSummaries));
                }
            }
        } 
    }
}
