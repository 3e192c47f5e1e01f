using System;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using GarmeFen.Resources.Themes;
using Xunit;
using CellComponent = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents.Dashboards.Cell;

namespace GarmeFen.Portal.Tests
{
    // The Web Forms dashboard designer keeps each cell in a child pocket of the dashboard's: the cell's pocket holds
    // its resource and the cell's colours over the dashboard's, which the cell's view state takes from the pocket.
    [Collection("PortalStatics")]
    public class DashboardCellManagerTests : WebFormsSessionTests
    {
        [Fact]
        public void A_cells_pocket_keeps_the_cells_colours_over_the_dashboards()
        {
            var cell = new DashboardCell();
            var dashboard = new Dashboard();
            dashboard.Layout.RootNode = new DashboardNode { Children = { new DashboardNode { Cell = cell } } };
            var cellInfo = new DashboardCellInfo(new ResourceReference<Resource>(new Slicer()));
            cellInfo.CellStyles.ResourceForWrite[CellComponent.BackgroundColor] = "#336699";
            dashboard.CellInformation[cell.InstanceId] = cellInfo;
            var key = Guid.NewGuid().ToString();
            StaticStatePocketProvider.GetOrCreate(key)[ResourceSessionExtensions.ResourceReferenceSessionKey] = new MemoryResourceReference(dashboard);

            var manager = new StatePocketDashboardCellManager(key, dashboard, new DashboardCellThemeOverrides(dashboard));
            manager.EnsureCellSetup();

            var cellPocket = StaticStatePocketProvider.GetExisting(manager.BuildCellStatePocketKey(cell.InstanceId));
            Assert.Equal("#336699", cellPocket.GetThemeOverrides()[CellComponent.BackgroundColor]);
            Assert.Same(cellInfo.ResourceReference, cellPocket[ResourceSessionExtensions.ResourceReferenceSessionKey]);
        }
    }
}
