using System;
using Moq;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Helper;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class WarehouseUpgraderTests
    {
        // Upgrading from the model's warehouse page runs the warehouse's own upgrade on a new executor,
        // closes it, and answers a successful result.
        [Fact]
        public void The_warehouse_page_upgrades_the_models_warehouse_through_its_executor()
        {
            var executor = new Mock<IWarehouseCommandExecutor>();

            var result = UpgradeFromTheWarehousePage(executor);

            Assert.True(result.WasSuccessful);
            executor.Verify(e => e.Upgrade(Serilog.Core.Logger.None));
            executor.Verify(e => e.Dispose());
        }

        // A warehouse that refuses an upgrade step is reported as an unsuccessful result carrying its message.
        [Fact]
        public void A_failing_upgrade_step_comes_back_as_an_unsuccessful_result_with_the_warehouses_message()
        {
            var executor = new Mock<IWarehouseCommandExecutor>();
            executor.Setup(e => e.Upgrade(It.IsAny<ILogger>())).Throws(new InvalidOperationException("Cannot alter table 'Timestamps'."));

            var result = UpgradeFromTheWarehousePage(executor);

            Assert.False(result.WasSuccessful);
            Assert.Equal("Cannot alter table 'Timestamps'.", result.ErrorMessage);
            executor.Verify(e => e.Dispose());
        }

        private static WarehouseUpgradeResult UpgradeFromTheWarehousePage(Mock<IWarehouseCommandExecutor> executor)
        {
            var connectionProvider = Mock.Of<IWarehouseConnectionProvider>(p => p.CreateCommandExecutor() == executor.Object);
            var controller = new ModelWarehouseController(null, null, null, null,
                new WarehouseUpgrader(connectionProvider, Serilog.Core.Logger.None), connectionProvider, Serilog.Core.Logger.None);

            return controller.UpgradeWarehouse().Result.Data;
        }
    }
}
