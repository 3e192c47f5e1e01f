/*
 * Creates or updates a loader's staging table in the warehouse and records the consequences. The
 * first Publish reads the current table schema when the table exists and hands it to the second.
 * The second lets PublishedTableRenameWorker rename a previously published table if required, then
 * creates or recreates the staging table, records its id as published, logs the outcome and
 * updates indexes. Unless the table existed and was kept, it flags a full load with a reason
 * matching the creation status and clears the staging table's last migration info.
 */
using System.Collections.Generic;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    internal class LoaderWithStagingTablePublisher
    {
        private readonly IWarehouseCommandExecutor _executor;
        private readonly IDataSupplierPipelinePublishedStagingTableRepository _publishedTableRepository;
        private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;

        public LoaderWithStagingTablePublisher(
            IWarehouseCommandExecutor executor,
            IDataSupplierPipelinePublishedStagingTableRepository publishedTableRepository,
            ISourceLoadRepositoryFactory sourceLoadRepositoryFactory)
        {
            _executor = executor;
            _publishedTableRepository = publishedTableRepository;
            _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        }

        public void Publish(
            ISourceMaterializedTableId stagingTableId,
            WarehouseTableSchema stagingSchema,
            IEnumerable<WarehouseIndex> indexes,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            // A missing table yields an empty Maybe, so the other overload can tell "no table"
            // apart from a known schema.
            var existingSchema = _executor.TableExists(stagingTableId, cancellationToken)
                ? _executor.GetWarehouseTableSchema(stagingTableId, cancellationToken).Maybe()
                : Maybe.None<WarehouseTableSchema>();

            Publish(stagingTableId, stagingSchema, indexes, logger, existingSchema, cancellationToken);
        }

        public void Publish(
            ISourceMaterializedTableId stagingTableId,
            WarehouseTableSchema stagingSchema,
            IEnumerable<WarehouseIndex> indexes,
            ILogger logger,
            Maybe<WarehouseTableSchema> existingSchema,
            CancellationToken cancellationToken)
        {
            var renamePublishedTableWorker = new PublishedTableRenameWorker(_executor);
            var renamePublishedTableIfRequired = renamePublishedTableWorker.RenamePublishedTableIfRequired(
                stagingTableId, _publishedTableRepository, _sourceLoadRepositoryFactory.CreateRepository(_executor), logger, cancellationToken);

            // After a rename, the overload without existingSchema is used, so the schema read
            // before the rename is not consulted.
            var tableCreationStatus = renamePublishedTableIfRequired
                ? _executor.CreateOrRecreateTable(stagingTableId, stagingSchema, logger, cancellationToken)
                : _executor.CreateOrRecreateTable(stagingTableId, stagingSchema, logger, existingSchema, cancellationToken);
            // The published id is recorded before indexes are updated and before any full-load
            // flag is set.
            _publishedTableRepository.SetPublishedTableId(stagingTableId);

            LogStagingTableCreationResult(tableCreationStatus, logger);

            logger.Debug("Updating indexes");
            _executor.UpdateIndexes(stagingTableId, indexes, logger, cancellationToken);

            // For example, ExistsNotDropped does nothing here, while NewlyCreated flags a full
            // load with reason TableNewlyCreated and clears the migration info.
            if (tableCreationStatus != TableCreationStatus.ExistsNotDropped)
            {
                SetFullLoadRequired(stagingTableId, tableCreationStatus);
                _publishedTableRepository.ClearStagingTableLastMigrationInfo();
            }
        }

        private void SetFullLoadRequired(ISourceMaterializedTableId stagingTableId, TableCreationStatus tableCreationStatus)
        {
            // A new repository is created from the factory on each call rather than reused.
            var repository = _sourceLoadRepositoryFactory.CreateRepository(_executor);

            // A status with no case here flags nothing.
            switch (tableCreationStatus)
            {
                case TableCreationStatus.NewlyCreated:
                    repository.SetFullLoadRequired(stagingTableId, new FullLoadReason(FullLoadReasonCode.TableNewlyCreated));
                    break;
                case TableCreationStatus.ExistsRecreated:
                    repository.SetFullLoadRequired(stagingTableId, new FullLoadReason(FullLoadReasonCode.TableRecreated));
                    break;
                case TableCreationStatus.Unknown:
                    repository.SetFullLoadRequired(stagingTableId, new FullLoadReason(FullLoadReasonCode.Unknown));
                    break;
            }
        }

        private static void LogStagingTableCreationResult(TableCreationStatus creationStatus, ILogger logger)
        {
            // Unknown and any other unlisted status produce no log entry.
            switch (creationStatus)
            {
                case TableCreationStatus.NewlyCreated:
                    logger.Debug("Staging table created");
                    break;
                case TableCreationStatus.ExistsNotDropped:
                    logger.Debug("Staging table structure up to date");
                    break;
                case TableCreationStatus.ExistsRecreated:
                    logger.Debug("Staging table structure updated");
                    break;
            }
        }
    }
}
