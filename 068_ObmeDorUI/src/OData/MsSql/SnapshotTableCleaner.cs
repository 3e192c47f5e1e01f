/*
 * Removes stale OData snapshot tables from the warehouses of published models. Run walks the
 * published models of all organizations and keeps those with OData enabled and a usable model
 * server reference. For each, it builds a warehouse connection and asks the snapshotter to drop
 * snapshots left untouched for longer than ten minutes. A failure for one model is logged as a
 * warning with the model id and does not stop the others. Anything that escapes the loop is logged
 * at debug level and swallowed, so Run itself does not throw.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.Resources;
using Pelvazo.Text;
using Pelvazo.Async;
using System.Linq;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.OData.MsSql
{
    [SingleInstance(As = new[] { typeof (ISnapshotTableCleaner) })]
    public class SnapshotTableCleaner : ISnapshotTableCleaner
    {
        private readonly ITableSnapshotter                snapshotter;
        private readonly IConfiguredWarehouseServerFactory configuredWarehouseServerFactory;
        private readonly IPersistenceManager              persistence;
        private readonly ILogger                          log;
        private readonly TimeSpan _maxAgeOfTable;

        public SnapshotTableCleaner(ITableSnapshotter               snapshotter,
                                    IConfiguredWarehouseServerFactory configuredWarehouseServerFactory,
                                    IPersistenceManager             persistence,
                                    ILogger                         log)
        {
            this.snapshotter                   = snapshotter;
            this.configuredWarehouseServerFactory = configuredWarehouseServerFactory;
            this.persistence                   = persistence;
            this.log                           = log;
            // Snapshots whose LastTouched is older than this are dropped; reading a snapshot
            // through TableSnapshotter.Get resets its clock.
            _maxAgeOfTable                     = TimeSpan.FromMinutes(10);
        }

        public async Task Run(CancellationToken cancellationToken)
        {
            log.Debug("Cleaning up old OData tables");
            try
            {
                // The model sequence is built lazily, so the persistence searches run inside this
                // try and their failures reach the catch below.
                await AllPublishedModelsWithOrgId()
                    .Where(orgAndModel => (bool) orgAndModel.publishedModelResource.Data.EnableOData && orgAndModel.publishedModelResource.ModelServerResourceReference.IsUsable)
                    .ForEachAsync(async (orgAndModel, ct) =>
                    {
                        await CleanUpODataTables(orgAndModel.publishedModelResource, orgAndModel.organizationId, ct).ConfigureAwait(false);
                    }, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                log.Debug(e, "Failed to clean up OData tables");
            }
            
        }

        private async Task CleanUpODataTables(PublishedModelResource publishedModelResource,
                                                      OrganizationId organizationId,
                                                      CancellationToken cancellationToken)
        {
            try
            {
                // The warehouse settings come from the model server resource; the connection
                // provider is built for this organization and this published model's data.
                var warehouseServerResource = publishedModelResource.ModelServerResourceReference.ResourceForRead.Data.Warehouse;
                var connectionProvider =
                    configuredWarehouseServerFactory.Create(warehouseServerResource, organizationId)
                                                               .CreateWarehouseConnectionProvider(publishedModelResource.Data);
                using (var executor = connectionProvider.CreateCommandExecutor())
                {
                    // Warehouses that do not report themselves as initialized are skipped, and no
                    // cleanup query runs against them.
                    if (executor.IsWarehouseInitialized(cancellationToken))
                    {
                        using (var connection = executor.GetDbConnection())
                        {
                            // The snapshotter runs its lookup and its delete transaction on this
                            // one connection; the wrapper is disposed only after the cleanup has
                            // finished.
                            await snapshotter.CleanUpOldTables(connection.Value, _maxAgeOfTable, cancellationToken)
                                                .ConfigureAwait(false); 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.ForContext("ModelResourceId", publishedModelResource.ParentId)
                   .Warning(e, "Error cleaning up snapshot tables for {PublishedModelName}", publishedModelResource.Name.DefaultCultureValue);
            }
        }

        // Pairs each published model with its organization's typed id. The searches run one
        // organization at a time as the sequence is enumerated, and OfType drops any result that
        // is not a PublishedModelResource.
        private IEnumerable<(OrganizationId organizationId, PublishedModelResource publishedModelResource)> AllPublishedModelsWithOrgId()
        {
            return persistence.AllOrganizations
                              .SelectMany(org => persistence.SearchAllResources(org.Id,
                                                                                PersistenceLogLevel.Debug,
                                                                                new CachedResourceTypeFilter<PublishedModelResource>())
                                                            .OfType<PublishedModelResource>()
                                                            .Select(model => (org.TypedId, model)));
        }
    }
}
