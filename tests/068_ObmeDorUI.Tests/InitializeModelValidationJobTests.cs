/*
 * Two tests of model initialization. The first runs the create-warehouse-and-cube job after a
 * mocked validator reports only the warehouse rule as failing, and checks that only the warehouse
 * sub-job is kept and run. The second lists the rules the model-server connection rule set gives
 * for a model that has a cube.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using Pelvazo.Collections;
using ObmeDor.CubeClient;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Controllers.Helper.ModelCreation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Helper.Warehouse;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelWizard.Validation;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class InitializeModelValidationJobTests
    {
        // Model creation: the initialized-model rules find only the warehouse needing initialization, so the warehouse
        // is created and the cube is left alone.
        [Fact]
        public async Task Only_the_uninitialized_warehouse_is_created_after_validation()
        {
            var model = Mock.Of<IReadOnlyDatabaseOwner>(m => m.DatabaseName == "Sales");
            var warehouse = new Mock<IWarehouseCommandExecutor>();
            // The warehouse reports itself uninitialized and the cube reports itself created,
            // which matches the single validation result below.
            warehouse.Setup(w => w.IsWarehouseInitialized(It.IsAny<CancellationToken>())).Returns(false);
            var context = Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor == warehouse.Object);
            var cubeClient = new Mock<ICubeCommandExecutor>();
            cubeClient.Setup(c => c.IsCreated()).Returns(true);
            var cubes = Mock.Of<ICubeConnectionProvider>(p => p.CreateCommandExecutor(model) == cubeClient.Object);
            // Code is compared as a System.Enum, hence the cast.
            var needsWarehouse = Mock.Of<IValidationResult>(r => r.Code == (System.Enum)ValidationCode.WarehouseNeedsInitialization);
            // Whatever rule set is passed, validation at Error severity yields only the warehouse
            // result.
            var validator = Mock.Of<IValidator>(v => v.ValidateSeverity(It.IsAny<IRuleSet>(), Severity.Error, It.IsAny<CancellationToken>()) == new[] { needsWarehouse }.AsParallel());
            var validation = new InitializeModelValidationJob(validator, new ModelInitializedRuleSet(Mock.Of<IReadOnlyModel>(),
                Mock.Of<ObmeDor.Core.DomainModel.Validation.Model.ICubeUsageRuleSet>(), Mock.Of<ObmeDor.Core.DomainModel.Validation.Model.IWarehouseUsageRuleSet>(),
                Mock.Of<IModelServerConnectionRuleSet>()));

            // The job gets both sub-jobs, yet after validation it keeps only the one whose part
            // needs initializing, as the null CreateCubeJob below shows.
            var job = new CreateWarehouseAndCubeJob(validation, new CreateCubeJob(cubes, model), new CreateWarehouseJob(context, model));
            await job.RunAsync(Logger.None, CancellationToken.None);

            Assert.True(validation.WarehouseNotInitialized);
            Assert.False(validation.CubeNotInitialized);
            Assert.NotNull(job.CreateWarehouseJob);
            Assert.Null(job.CreateCubeJob);
            // The warehouse is created with the model's LastKnownCollation.
            warehouse.Verify(w => w.CreateWarehouse(model.LastKnownCollation));
            cubeClient.Verify(c => c.CreateDatabase(), Times.Never);
        }

        [Fact]
        public void A_model_with_a_cube_gets_the_cube_server_and_cube_rules_after_the_warehouse_rule()
        {
            var servers = new Mock<IModelServerProvider>();
            // A configured model server is present and the judge says the model is not
            // warehouse-only; this is the case that adds the cube rules.
            servers.Setup(p => p.ModelServer).Returns(Maybe.From(Mock.Of<IConfiguredModelServer>()));
            var judge = Mock.Of<IWarehouseOnlyModelJudge>(j => j.IsWarehouseOnly() == false);

            var rules = new ModelServerConnectionRuleSet(Mock.Of<ICubeConnectionProvider>(), servers.Object, judge)
                .GetRules(Mock.Of<IValidationContext>());

            // The rules are compared in order: warehouse connection first, then cube server
            // connection, then cube initialization.
            Assert.Equal(new System.Enum[]
                {
                    WizardValidationCode.UnableToConnectToWarehouse,
                    WizardValidationCode.UnableToConnectToCubeServer,
                    WizardValidationCode.CubeNeedsInitialization
                },
                rules.Select(r => r.Code));
        }
    }
}
