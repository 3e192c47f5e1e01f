/*
 * Builds a connection test result for a configured model server's warehouse and derives an overall
 * status from the detail statuses. The details come from the last known connection status, plus a
 * warehouse creation test when that status succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.Actions;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper
{
    [SingleInstance(As = new[] { typeof(IWarehouseServerConnectionTester) })]
    public class WarehouseServerConnectionTester : IWarehouseServerConnectionTester
    {

        public TestConnectionResult TestConnection(IConfiguredModelServer modelServer)
        {
            // The details are materialised once so the Select projection is not repeated across
            // AddRange and the two status checks.
            var connectionDetails = ConnectionDetails(modelServer).ToList();
            var result = new TestConnectionResult();
            result.Details.AddRange(connectionDetails);
            // Fail outranks Warning, which outranks Pass: details of Pass and Warning give
            // Warning, any Fail gives Fail, and an empty list gives Pass.
            result.OverallStatus = AnyResultWithStatus(connectionDetails, Status.Fail)
                ? Status.Fail
                : AnyResultWithStatus(connectionDetails, Status.Warning) ? Status.Warning : Status.Pass;

            return result;
        }

        private static bool AnyResultWithStatus(IEnumerable<TestConnectionResultDetails> warehouseTestConnectionDetails, Status status)
        {
            return warehouseTestConnectionDetails.Any(details => details.Status == status);
        }

        private static IEnumerable<TestConnectionResultDetails> ConnectionDetails(IConfiguredModelServer modelServer)
        {
            var lastKnownConnectionStatus = modelServer.Warehouse.LastKnownConnectionStatus;
            // A successful last status yields two results, with the creation test run in addition;
            // a failed one yields only itself, so no creation test is attempted.
            IReadOnlyList<ActionResult> results = lastKnownConnectionStatus.WasSuccessful
                ? new[] { lastKnownConnectionStatus, modelServer.Warehouse.TestWarehouseCreation() }
                : lastKnownConnectionStatus.ToEnumerable();
            return results.Select(result =>
                new TestConnectionResultDetails(result.Result.ToStatus(), result.Message));
        }
    }
}
