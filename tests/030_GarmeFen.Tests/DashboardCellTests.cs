using GarmeFen.Resources.Dashboards;
using Pelvazo.Serialization;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // A dashboard cell copied through the binary serializer, as a clone is made.
    public class DashboardCellTests
    {
        [Fact]
        public void A_binary_copy_of_a_cell_keeps_its_title()
        {
            var cell = new DashboardCell { CellTitle = "Sales by region" };

            var copy = cell.BinaryClone();

            Assert.Equal("Sales by region", copy.CellTitle);
            Assert.Equal(cell.InstanceId, copy.InstanceId);
        }
    }
}
