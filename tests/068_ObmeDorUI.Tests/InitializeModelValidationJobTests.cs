using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.CubeClient;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.ModelServers;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class InitializeModelValidationJobTests
    {
        // Model creation: with the model server's rules passing, a warehouse its executor finds uninitialized is
        // created, while a cube whose database exists is left alone.
        [Fact]
        public async Task Only_the_uninitialized_warehouse_is_created_after_validation()
        {
            var model = Mock.Of<IReadOnlyDatabaseOwner>(m => m.DatabaseName == "Sales");
            var warehouse = new Mock<IWarehouseCommandExecutor>();
            warehouse.Setup(w => w.IsWarehouseInitialized(It.IsAny<CancellationToken>())).Returns(false);
            var context = Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == warehouse.Object);
            var cubeClient = new Mock<ICubeCommandExecutor>();
            cubeClient.Setup(c => c.IsCreated()).Returns(true);
            var cubes = Mock.Of<ICubeConnectionProvider>(p => p.CreateCommandExecutor(model) == cubeClient.Object);
            var cube = Mock.Of<IConfiguredCubeServer>();
            var validator = Mock.Of<IValidator>(v => v.Validate(It.IsAny<IRuleSet>(), It.IsAny<CancellationToken>()) == Enumerable.Empty<IValidationResult>().AsParallel());
            var validation = new InitializeModelValidationJob(validator, Mock.Of<IWarehouseServerRuleSet>(r => r.Rules == Enumerable.Empty<IValidationRule>()),
                Mock.Of<ICubeServerRuleSet>(r => r.Rules(cube) == Enumerable.Empty<IValidationRule>()), Mock.Of<ICubeServerProvider>(p => p.Cube == cube),
                Mock.Of<IHasCubeServerJudge>(j => j.HasCubeServer(cube) == true), context, cubes, model);

            var job = new CreateWarehouseAndCubeJob(validation, new CreateCubeJob(cubes, model), new CreateWarehouseJob(context, model));
            await job.RunAsync(Logger.None, CancellationToken.None);

            Assert.True(validation.WarehouseNotInitialized);
            Assert.False(validation.CubeNotInitialized);
            Assert.NotNull(job.CreateWarehouseJob);
            Assert.Null(job.CreateCubeJob);
            warehouse.Verify(w => w.CreateWarehouse(model.LastKnownCollation));
            cubeClient.Verify(c => c.CreateDatabase(), Times.Never);
        }
    }
}
