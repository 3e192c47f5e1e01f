/*
 * Checks that Tableau can publish work that reaches a warehouse. The check happens in a given
 * project, over an already open executor.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Tableau;
using ObmeDor.UI.ModelServers;
using ObmeDor.Tableau.Server;

namespace ObmeDor.UI.Tableau
{
    public interface ITableauConnectionToWarehouseTester
    {
        /// <summary>
        /// The call signals failure by throwing. The connection tester turns any exception from it
        /// into a warehouse-not-accessible result.
        /// </summary>
        Task TestPublishWorkToWarehouse(
            ProjectId projectId,
            IConfiguredWarehouseServer warehouseServer,
            ITableauCommandExecutor tableauConnection,
            CancellationToken cancellationToken);
    }
}
