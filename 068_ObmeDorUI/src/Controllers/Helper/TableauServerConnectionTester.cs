/*
 * Tests a Tableau server connection end to end. It connects with the supplied credentials, creates
 * a temporary project, and checks that Tableau can publish work that reaches the given warehouse.
 * It always removes the temporary project afterwards. The result is a TableauTestConnectionResult:
 * either default-constructed, or marked Fail with one detail message. A disabled Tableau switch
 * short-circuits the whole test.
 */
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Polly;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models;
using ObmeDor.UI.Tableau;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using Pelvazo.Web.Core.Resources.DataSource;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface ITableauServerConnectionTester
    {
        Task<TableauTestConnectionResult> TestConnection(TableauServerConnection tableauServerConnection,
                                                         IConfiguredWarehouseServer warehouseServer);
    }

    public class TableauServerConnectionTester : ITableauServerConnectionTester
    {
        private readonly ITableauCommandExecutorFactory tableauConnectionFactory;
        private readonly ITableauConnectionToWarehouseTester tableauConnectionToWarehouseTester;
        private readonly ILogger logger;

        public TableauServerConnectionTester(ITableauCommandExecutorFactory tableauConnectionFactory,
                                             ITableauConnectionToWarehouseTester tableauConnectionToWarehouseTester,
                                             ILogger logger)
        {
            this.tableauConnectionFactory = tableauConnectionFactory;
            this.tableauConnectionToWarehouseTester = tableauConnectionToWarehouseTester;
            this.logger = logger;
        }

        public Task<TableauTestConnectionResult> TestConnection(TableauServerConnection tableauServerConnection,
                                                                IConfiguredWarehouseServer warehouseServer)
        {
            // When the Tableau switch is off, no server call is made. The caller gets the same
            // default-constructed result that a passing test returns.
            if(!ModellerCoreSwitch.Tableau.Enabled)
            {
                return new TableauTestConnectionResult().AsTask();
            }
            return TableauTestConnectionResult(tableauServerConnection, warehouseServer, CancellationToken.None);
        }

        /// <summary>
        /// The outer catch handles failures while connecting, creating the project or deleting it.
        /// It returns the exception's own message as the failure detail.
        /// </summary>
        private async Task<TableauTestConnectionResult> TableauTestConnectionResult(
            TableauServerConnection info,
            IConfiguredWarehouseServer warehouseServer,
            CancellationToken cancellationToken)
        {
            try
            {
                // Copies the server, user, password and site from the request into the
                // ConnectionInfo that the factory needs.
                var tableauConnectionInfo = new ConnectionInfo(info.Server, info.Username, info.Password, info.SiteName);
                var tableauCommandConnection = await tableauConnectionFactory.Create(
                    tableauConnectionInfo,
                    cancellationToken).ConfigureAwait(false);

                // Passes the open connection to the warehouse test through Dispose.UsingAsync, and
                // returns that test's result.
                return await Dispose.UsingAsync(
                    tableauCommandConnection,
                    tableauConnection => TestTableauCanConnectToWarehouse(warehouseServer, tableauConnection, cancellationToken)).ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                logger.Debug(ex, "Failed to publish test datasource/workbook to test tableau project");
                return FailedResult(ex.Message);
            }
        }

        private async Task<TableauTestConnectionResult> TestTableauCanConnectToWarehouse(IConfiguredWarehouseServer warehouseServer, ITableauCommandExecutor tableauConnection, CancellationToken cancellationToken)
        {
            // The fresh GUID gives each test run a unique project name. For example, two
            // concurrent tests get two different projects and never delete each other's.
            var projectName = $"Pelvazo Delete Me {Guid.NewGuid().ToString()}";
            var newProject = await tableauConnection.CreateProject(projectName, cancellationToken);
            try
            {
                // Any failure here is reported with the localized warehouse-not-accessible text,
                // not with the exception message.
                await tableauConnectionToWarehouseTester.TestPublishWorkToWarehouse(
                    newProject.Id,
                    warehouseServer,
                    tableauConnection,
                    cancellationToken).ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                logger.Debug(ex, "Failed to publish test datasource/workbook to test tableau project");
                return FailedResult(ModelServerText.Tableau_WarehouseNotAccessibleToTableau);
            }
            finally
            {
                // Runs on both success and failure. If the delete itself throws, that exception
                // replaces the pending result and reaches the outer catch, which reports the
                // delete error instead.
                await tableauConnection.DeleteProject(newProject.Id, cancellationToken).ConfigureAwait(false);
            }

            return new TableauTestConnectionResult();
        }

        /// <summary>
        /// Builds a result whose overall status and single detail are both Fail and carry the same
        /// message.
        /// </summary>
        private static TableauTestConnectionResult FailedResult(string errorMessage)
        {
            return new TableauTestConnectionResult
                   {
                       OverallStatus = Status.Fail,
                       Details = { new TestConnectionResultDetails(Status.Fail, errorMessage)}
                   };
        }
    }
}
