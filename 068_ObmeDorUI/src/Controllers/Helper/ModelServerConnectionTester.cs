using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using ObmeDor.Core.Actions;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper
{
    /// <summary>
    /// Tests a model server as its resource describes it: the warehouse server's connection and, when that succeeds,
    /// whether a warehouse can be created there; then the cube server's connection. Each outcome is a detail of its
    /// server's result, whose overall status is its worst detail (fail over warning over pass).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IModelServerConnectionTester) })]
    public class ModelServerConnectionTester : IModelServerConnectionTester
    {
        private readonly IConfiguredWarehouseServerFactory _warehouseServerFactory;
        private readonly IConfiguredCubeServerFactory _cubeServerFactory;

        public ModelServerConnectionTester(IConfiguredWarehouseServerFactory warehouseServerFactory, IConfiguredCubeServerFactory cubeServerFactory)
        {
            _warehouseServerFactory = warehouseServerFactory;
            _cubeServerFactory = cubeServerFactory;
        }

        /// <summary>
        /// Runs on the caller's thread (the controller's organization override applies), and hands back the finished result.
        /// </summary>
        public Task<TestConnectionsResult> TestConnection(MicrosoftModelServerResource microsoftModelServerResource)
        {
            var organizationId = microsoftModelServerResource.Organization?.TypedId ?? OrganizationId.Empty;

            var warehouse = _warehouseServerFactory.Create(microsoftModelServerResource.Data.Warehouse, organizationId);
            var connection = warehouse.TestWarehouseConnection(CancellationToken.None);
            IReadOnlyList<ActionResult> warehouseResults = connection.WasSuccessful
                ? new[] { connection, warehouse.TestWarehouseCreation() }
                : new[] { connection };

            var cubeResult = _cubeServerFactory.Create(microsoftModelServerResource.Data.Cube, organizationId).TestCubeConnection();

            return Task.FromResult(new TestConnectionsResult
            {
                WarehouseResult = WithDetails(new TestConnectionResult(), warehouseResults),
                CubeServerResult = WithDetails(new AnalysisServicesTestConnectionResult(), new[] { cubeResult })
            });
        }

        private static T WithDetails<T>(T result, IEnumerable<ActionResult> outcomes) where T : TestConnectionResult
        {
            foreach (var outcome in outcomes)
            {
                result.Details.Add(new TestConnectionResultDetails(ToStatus(outcome.Result), outcome.Message));
            }
            result.OverallStatus = result.Details.Select(details => details.Status).DefaultIfEmpty(Status.Pass).Max();
            return result;
        }

        private static Status ToStatus(ActionResultType result) =>
            result == ActionResultType.Success ? Status.Pass
            : result == ActionResultType.Warning ? Status.Warning
            : Status.Fail;
    }
}
