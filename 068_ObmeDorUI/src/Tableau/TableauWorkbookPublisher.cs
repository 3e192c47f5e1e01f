/*
 * Publishes a workbook's XML to Tableau. Publish first looks for the model's connection info, and
 * when there is none it returns success without contacting any server. With a connection, it
 * rewrites the XML so each datasource reference points at the copy the datasource publisher stored
 * for it. It then connects, finds or creates the project named in the model's Tableau options, and
 * publishes. Finally it saves the published workbook keyed by the id the source XML carried. The
 * rewrite and the id lookup both run on the original string before any connection is opened, so a
 * rewrite error returns a Failure result with no network work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Threading;
using Pelvazo.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Tableau
{
    /// <summary>
    /// Publishes a workbook to the model's Tableau project after pointing each of its datasources
    /// at the copy published by the datasource jobs (the mappings the datasource publisher stored),
    /// and records the published workbook under the workbook's original repository id.
    /// </summary>
    [InstancePerDependency]
    public class TableauWorkbookPublisher : ITableauWorkbookPublisher
    {
        private readonly IModelResourceBase modelResource;
        private readonly IReadOnlyModel model;
        private readonly ITableauCommandExecutorFactory tableauConnectionFactory;
        private readonly ITableauConnectionInfoProvider connectionInfoProvider;
        /// <summary>
        /// Filled by the datasource jobs; DatasourceMapping reads one entry from it per distinct
        /// datasource repository id.
        /// </summary>
        private readonly IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository;
        /// <summary>
        /// Gets exactly one Save per successful publish, after the server call has returned.
        /// </summary>
        private readonly ITableauPublishedWorkbookResourceMappings publishedWorkbookMappings;

        public TableauWorkbookPublisher(
            IModelResourceBase modelResource,
            IReadOnlyModel model,
            ITableauCommandExecutorFactory tableauConnectionFactory,
            ITableauConnectionInfoProvider connectionInfoProvider,
            IPublishedTableauDatasourceRepository publishedTableauDatasourceRepository,
            ITableauPublishedWorkbookResourceMappings publishedWorkbookMappings)
        {
            this.modelResource = modelResource;
            this.model = model;
            this.tableauConnectionFactory = tableauConnectionFactory;
            this.connectionInfoProvider = connectionInfoProvider;
            this.publishedTableauDatasourceRepository = publishedTableauDatasourceRepository;
            this.publishedWorkbookMappings = publishedWorkbookMappings;
        }

        /// <summary>
        /// The task completes with Success both after a publish and when there is no connection
        /// info. A rewrite error comes back as a Failure result, while exceptions from the server
        /// calls surface through the task itself.
        /// </summary>
        public Task<TableauWorkbookPublishResult> Publish(LocalizableString name, string workbookXml, IReadOnlyList<ITableauDatasource> tableauDatasources, CancellationToken cancellationToken)
        {
            // As with datasources, a model without a Tableau connection publishes nothing.
            return connectionInfoProvider.ConnectionInfo(modelResource)
                .Select(connectionInfo => PublishWithConnectionInfo(name, workbookXml, tableauDatasources, connectionInfo, cancellationToken))
                .Or(TableauWorkbookPublishResult.Success().AsTask());
        }

        private async Task<TableauWorkbookPublishResult> PublishWithConnectionInfo(LocalizableString name, string workbookXml, IReadOnlyList<ITableauDatasource> tableauDatasources,
            IConnectionInfo connectionInfo, CancellationToken cancellationToken)
        {
            // The mapping is built against connectionInfo.Server, so the host and port written
            // into the XML are those of the server this publish goes to.
            var updated = PublishedWorkbookUpdater.UpdateWorkbook(workbookXml, DatasourceMapping(tableauDatasources, connectionInfo.Server));
            if (updated.IsError)
                return TableauWorkbookPublishResult.Failure(updated.ErrorValue);

            // Read from the original XML rather than the rewritten one, so the key stays the id
            // the workbook came with; it is None when the XML has none.
            var originalRepositoryId = WorkbookRepositoryId(workbookXml);
            // The inner await yields the connection object; UsingAsync runs the lambda with it,
            // and the outer await gives back the lambda's result.
            return await (await tableauConnectionFactory.Create(connectionInfo, cancellationToken).ConfigureAwait(false))
                .UsingAsync(async connection =>
                {
                    var projectName = model.TableauOptions.ProjectName;
                    // The project is created only when the lookup by name returns none, so the
                    // first publish to a new project name creates it and later publishes reuse it.
                    var projectId = await (await connection.GetProjectId(projectName, cancellationToken).ConfigureAwait(false))
                        .Select(id => id.AsTask())
                        .Or(async () => (await connection.CreateProject((string)projectName, cancellationToken).ConfigureAwait(false)).Id)
                        .ConfigureAwait(false);
                    // Publishes the rewritten XML, not the original string that was passed in.
                    var pushed = await connection.PublishWorkbook(name.Value, updated.ResultValue, projectId, cancellationToken).ConfigureAwait(false);
                    // A workbook whose XML carries id abc is stored under abc whatever id pushed
                    // holds. Only a workbook without an id falls back to the id the server
                    // returned.
                    publishedWorkbookMappings.Save(originalRepositoryId.Or(pushed.RepositoryId), pushed);
                    return TableauWorkbookPublishResult.Success();
                })
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Each datasource the model holds, by its original repository id, mapped to the copy that
        /// was published for it on the given server.
        /// </summary>
        private Dictionary<OriginalDatasourceId, DatasourceMappingInfo> DatasourceMapping(IEnumerable<ITableauDatasource> tableauDatasources, string server)
        {
            // UriBuilder adds a scheme when Server has none, so Host and Port are always filled.
            // For example, a bare name srv gives host srv and port 80.
            var uri = new UriBuilder(server).Uri;
            // Values drops datasources that have no repository id. Distinct keeps ToDictionary
            // from throwing when two datasources share one id.
            return tableauDatasources
                .Select(datasource => datasource.RepositoryId)
                .Values()
                .Distinct()
                .ToDictionary(
                    repositoryId => new OriginalDatasourceId(repositoryId.Id),
                    repositoryId =>
                    {
                        // The mapping takes its name and new id from the published copy, and its
                        // host and port from the target server.
                        var published = publishedTableauDatasourceRepository.Retrieve(repositoryId);
                        return new DatasourceMappingInfo(published.Name, uri.Host, uri.Port, new NewDatasourceId(published.RepositoryId.Id));
                    });
        }

        /// <summary>
        /// The id of the workbook's own repository-location element, when it has one.
        /// </summary>
        private static Maybe<RepositoryId> WorkbookRepositoryId(string workbookXml)
        {
            // The null-conditional steps turn a missing root, element or attribute into null
            // instead of throwing. XDocument.Parse still throws on malformed XML, and the element
            // is matched only without a namespace.
            var id = (string)XDocument.Parse(workbookXml).Root?.Element("repository-location")?.Attribute("id");
            // An empty id attribute counts as absent, the same as a missing one.
            return string.IsNullOrEmpty(id) ? Maybe.None<RepositoryId>() : new RepositoryId(id);
        }
    }
}
