/*
 * Tests three Web Forms dashboard pieces. The first checks StatePocketDashboardCellManager, which
 * sets up cell pockets from a dashboard kept in a static state pocket. The second checks
 * ZoomedDashboardDomBuilder, which writes the scale transform. The third checks
 * DashboardSummaryBuilder, which builds a summary from cells. The class is in the PortalStatics
 * collection, so xUnit does not run it in parallel with other classes in that collection that
 * touch the same statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Models.Summaries;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using Moq;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Xunit;
using CellComponent = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards.Cell;

namespace GarmeFen.Portal.Tests
{
    // The Web Forms dashboard designer keeps each cell in a child pocket of the dashboard's: the cell's pocket holds
    // its resource and the cell's colours over the dashboard's, which the cell's view state takes from the pocket.
    // An oversized dashboard is laid out larger and scaled down by a CSS transform, written the same under every culture.
    [Collection("PortalStatics")]
    public class DashboardCellManagerTests : WebFormsSessionTests
    {
        [Fact]
        public void A_cells_pocket_keeps_the_cells_colours_over_the_dashboards()
        {
            var cell = new DashboardCell();
            var dashboard = new Dashboard();
            // One root node with a single cell node. The cell's information is keyed by its
            // InstanceId.
            dashboard.Layout.RootNode = new DashboardNode { Children = { new DashboardNode { Cell = cell } } };
            var cellInfo = new DashboardCellInfo(new ResourceReference<Resource>(new Slicer()));
            // The colour is written into the cell's own styles, not the dashboard theme.
            cellInfo.CellStyles.ResourceForWrite[CellComponent.BackgroundColor] = "#336699";
            dashboard.CellInformation[cell.InstanceId] = cellInfo;
            // A fresh Guid key keeps this test's pocket apart from others in the static provider.
            var key = Guid.NewGuid().ToString();
            // The dashboard's own pocket holds a reference to the dashboard under the
            // resource-reference key.
            StaticStatePocketProvider.GetOrCreate(key)[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(dashboard);

            var manager = new StatePocketDashboardCellManager(key, dashboard, new DashboardCellThemeOverrides(dashboard));
            // EnsureCellSetup creates the cell pockets that the next line reads.
            manager.EnsureCellSetup();

            // GetExisting means the cell pocket must already exist after EnsureCellSetup, under
            // the key BuildCellStatePocketKey derives from the cell id.
            var cellPocket = StaticStatePocketProvider.GetExisting(manager.BuildCellStatePocketKey(cell.InstanceId));
            Assert.Equal("#336699", cellPocket.GetThemeOverrides()[CellComponent.BackgroundColor]);
            // The pocket holds the very reference object from the cell information, not a copy.
            Assert.Same(cellInfo.ResourceReference, cellPocket[ResourceSessionExtensions.ResourceReferenceSessionKey]);
        }

        [Fact]
        public void An_oversized_dashboard_is_scaled_down_with_a_point_even_under_a_decimal_comma_culture()
        {
            // The culture is saved and restored in the finally block so later tests on this thread
            // keep theirs; under de-DE, 0.5 formats as "0,5".
            var previous = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var dashboard = new Dashboard();
                dashboard.Layout.SizeMode = DashboardSizeMode.FitToScreen;
                dashboard.Layout.Size = new System.Drawing.Size(2000, 1000);
                var theme = Mock.Of<IThemeManager>();
                // Every cell gets the same theme, whatever its id.
                var themes = Mock.Of<IDashboardCellThemeManagerFactory>(f => f.ForCell(It.IsAny<Guid>()) == theme);
                var builder = new ZoomedDashboardDomBuilder(dashboard, new DashboardThemeSizing(theme), Mock.Of<IDashboardCellManager>(), Mock.Of<ICellContentHtmlBuilder>(),
                    Mock.Of<Pelvazo.Web.Core.IResourceViewCssClassProvider>(), Mock.Of<IDashboardCellBackgroundColorFactory>(), themes);
                var destination = new System.Web.UI.HtmlControls.HtmlGenericControl("div");

                // A 2000x1000 layout in a 1000x1000 area is laid out twice as large and shown at half its size.
                builder.RenderDashboard(destination, new Size<Pixels>(1000f, 1000f));

                // The output nests the zoomed element inside a container inside the destination;
                // these casts fail if that shape changes.
                var container = (System.Web.UI.HtmlControls.HtmlGenericControl)destination.Controls[0];
                var zoomed = (System.Web.UI.HtmlControls.HtmlGenericControl)container.Controls[0];
                // The scale is 1000 / 2000 = 0.5 and must be written with a point.
                Assert.Equal("scale(0.5)", zoomed.Style["-webkit-transform"]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public async Task A_dashboards_summary_skips_a_cell_whose_information_holds_no_resource()
        {
            // HasResource is true, yet the cell's information entry is created empty and holds no
            // resource.
            var cell = new DashboardCell { HasResource = true };
            var dashboard = new Dashboard();
            dashboard.Layout.RootNode = new DashboardNode { Children = { new DashboardNode { Cell = cell } } };
            dashboard.CellInformation[cell.InstanceId] = new DashboardCellInfo();
            var nodeFactory = new Mock<IResourceNodeFactory>();
            // The node factory builds a node with exactly the children it is given, so the count
            // reflects what the summary builder passed.
            nodeFactory.Setup(f => f.Create(dashboard, It.IsAny<IEnumerable<ISummaryNode>>()))
                .Returns((Resource resource, IEnumerable<ISummaryNode> children) => new ResourceNode(Guid.NewGuid(), "Sales", "", "Dashboard", "", children));
            var builder = new DashboardSummaryBuilder(Mock.Of<IResourcePropertiesSummaryBuilder>(), Mock.Of<IDashboardCellSummaryBuilder>(),
                Mock.Of<IFiltersSummaryBuilder>(), Mock.Of<ISlicerSummaryBuilder>(), nodeFactory.Object);

            var summary = await builder.Build(dashboard, Mock.Of<ISummaryResourceProvider>(), CancellationToken.None);

            // Three children are expected; the resource-less cell must add none.
            Assert.Equal(3, summary.Children.Count());
        }
    }
}
