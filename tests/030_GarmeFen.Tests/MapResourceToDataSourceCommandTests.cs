/*
 * Checks that MapResourceToDataSourceCommand, run on a dashboard whose two cells hold analyses on
 * different database and cube pairs, leaves each analysis's database and cube names as they were.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.DataSources;
using Pelvazo.Olap;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A resource mapped to another data source, each of its parts keeping its own database and cube.
    public class MapResourceToDataSourceCommandTests
    {
        public MapResourceToDataSourceCommandTests() => ResourceTypeInfoManagerTests.Install();

        [Fact]
        public void Dashboard_cells_on_two_cubes_keep_their_own_database_and_cube()
        {
            var dashboard = new Dashboard();
            foreach (var (database, cube) in new[] { ("Sales", "Orders"), ("Budget", "Plan") })
            {
                var analysis = new Analysis { Connection = new CubeConnectionInfo(ServerConnectionInfo.Null, database, cube) };
                dashboard.CellInformation[Guid.NewGuid()] = new DashboardCellInfo(new ResourceReference<Resource>(analysis));
            }

            // The target server is the same ServerConnectionInfo.Null that both analyses already
            // use.
            new MapResourceToDataSourceCommand(ServerConnectionInfo.Null, dashboard).Execute();

            var connections = dashboard.CellInformation.Values.Select(c => ((Analysis)c.Resource).Connection).ToList();
            // The expected order assumes CellInformation.Values returns the cells in the order
            // they were added.
            Assert.Equal(new[] { "Sales.Orders", "Budget.Plan" }, connections.Select(c => c.DatabaseName + "." + c.CubeName));
        }
    }
}
