/*
 * Publishes a Tableau datasource to the Tableau server configured for the model and records where
 * it went. Publish acts only when connection info exists for the model resource; otherwise it
 * returns a completed task and does nothing. The deploy step points the datasource at the
 * warehouse and opens a command executor. It then finds or creates the model's Tableau project,
 * publishes, and hands the result to the repository under the datasource's saved repository id. A
 * newly created project is polled for before its id is used.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;
using GarmeFen.Core.Localization;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;

namespace ObmeDor.UI.Tableau
{
    [InstancePerDependency]
    public class TableauDatasourcePublisher : ITableauDatasourcePublisher
    {
        private readonly IModelResourceBase modelResource;
        private readonly IWarehouseServerProvider warehouseServerProvider;
        private readonly IReadOnlyModel model;
        private readonly ITableauWarehouseServerConnection tableauWarehouseServerConnection;
        private readonly ITableauCommandExecutorFactory tableauConnectionFactory;
        private readonly IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository;
        private readonly ITableauConnectionInfoProvider connectionInfoProvider;
        private readonly IDelayer delayer;

        public TableauDatasourcePublisher(
            IModelResourceBase modelResource,
            IWarehouseServerProvider warehouseServerProvider,
            IReadOnlyModel model,
            ITableauWarehouseServerConnection tableauWarehouseServerConnection, 
            ITableauCommandExecutorFactory tableauConnectionFactory,
            IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository,
            ITableauConnectionInfoProvider connectionInfoProvider,
            IDelayer delayer)
        {
            this.modelResource = modelResource;
            this.warehouseServerProvider = warehouseServerProvider;
            this.model = model;
            this.tableauWarehouseServerConnection = tableauWarehouseServerConnection;
            this.tableauConnectionFactory = tableauConnectionFactory;
            this.publishedTableauDatasourceRepository = publishedTableauDatasourceRepository;
            this.connectionInfoProvider = connectionInfoProvider;
            this.delayer = delayer;
        }

        public Task Publish(LocalizableString name, ITableauDatasource datasource, CancellationToken cancellationToken)
        {
            // ConnectionInfo yields a Maybe. Select maps a present value to the deploy task, and
            // Or supplies the completed task when it is absent.
            return connectionInfoProvider.ConnectionInfo(modelResource)
                .Select(connectionInfo => DeployWithConnectionInfo(name, datasource, connectionInfo, cancellationToken))
                .Or(Task.CompletedTask);
        }

        private async Task DeployWithConnectionInfo(LocalizableString name, ITableauDatasource datasource, IConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            // The id read from the datasource before it is updated and published becomes the key
            // the published result is stored under. A datasource without one is rejected with
            // InvalidTableauDatasourceException.
            var savedRepoId = datasource.RepositoryId.Or(() => throw new InvalidTableauDatasourceException());
            // Rewrites the datasource for the current warehouse server, the model's database name
            // and the Tableau reader username before its data is sent.
            datasource.Update(new DatasourceWarehouseInformation(tableauWarehouseServerConnection.GetServer(warehouseServerProvider.Warehouse), datasource.Caption, model.DatabaseName, model.TableauReaderCredentials.Username));

            // The inner await obtains the executor. UsingAsync runs the body with it and disposes
            // it afterwards.
            await (await tableauConnectionFactory
                .Create(new ConnectionInfo(connectionInfo.Server, connectionInfo.Username, connectionInfo.Password, connectionInfo.SiteName), cancellationToken)
                .ConfigureAwait(false))
                .UsingAsync(async connection =>
                {
                    var projectId = await GetProjectIdCreateIfRequired(connection, model.TableauOptions.ProjectName, cancellationToken).ConfigureAwait(false);
                    var result = await connection.PublishDataSource(name.Value, datasource.Data, projectId, model.TableauReaderCredentials.Username,
                        model.TableauReaderCredentials.Password, cancellationToken).ConfigureAwait(false);

                    // Stored against the old id, so later lookups by the id from the original file
                    // find the pushed datasource.
                    publishedTableauDatasourceRepository.Pushed(savedRepoId, result);
                })
                .ConfigureAwait(false);
        }

        private async Task<ProjectId> GetProjectIdCreateIfRequired(ITableauCommandExecutor connection, ProjectName projectName, CancellationToken cancellationToken)
        {
            var projectId = (await GetProjectId(connection, projectName, cancellationToken).ConfigureAwait(false));
            // An existing project id is wrapped in a completed task. Only when none is found is
            // the project created and then waited on until a lookup sees it.
            return await projectId.Select(project => project.AsTask())
                .Or(async () =>
                {
                    var newProject = await connection.CreateProject((string)projectName, cancellationToken).ConfigureAwait(false);
                    await RunUntilProjectCreatedOnServer(connection, projectName, cancellationToken).ConfigureAwait(false);
                    return newProject.Id;
                }).ConfigureAwait(false);
        }

        private async Task RunUntilProjectCreatedOnServer(ITableauCommandExecutor connection, ProjectName projectName, CancellationToken cancellationToken)
        {
            // Starting at 10 with the pre-decrement in the condition, the loop makes at most ten
            // lookups, each after a 500 ms delay, so about five seconds in all. It stops early
            // once the project is found. When the project is never found, the method simply
            // returns, and the caller still uses the created project's id.
            var attempt = 10;
            Maybe<ProjectId> projectId; 
            do
            {
                // The delay runs before every lookup, including the first, and is given the
                // cancellation token.
                await delayer.Delay(TimeSpan.FromMilliseconds(500), cancellationToken).ConfigureAwait(false);
                projectId = await GetProjectId(connection, projectName, cancellationToken).ConfigureAwait(false);
            }
            while (projectId.None() && --attempt > 0);
        }

        private static async Task<Maybe<ProjectId>> GetProjectId(ITableauCommandExecutor connection, ProjectName projectName, CancellationToken cancellationToken)
        {
            return await connection.GetProjectId(projectName, cancellationToken).ConfigureAwait(false);
        }
    }
}
