/*
 * Makes sure a staging preview table exists and is filled, reusing the existing table when it
 * still matches. PreparePreview first publishes the table by renaming it if needed and then
 * creating or recreating it. Only if the table was kept and a published preview table id is on
 * record does it compare the stored summary and size with the current settings. A table that still
 * fits is returned with its row count; otherwise the injected strategy materializes it again. The
 * returned flag is true only on the reuse path, when the table already holds at least the
 * requested rows.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Threading;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial
{
    /// <summary>
    /// Registered as a single shared instance for IPreviewTablePreparer; it holds no per-call
    /// state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPreviewTablePreparer) })]
    internal class PreviewTablePreparer : IPreviewTablePreparer
    {
        private readonly PreviewMaterializationStrategy _previewMaterializationStrategy;
        private readonly IWarehouseSchemaBuilder _warehouseSchemaBuilder;
        private readonly IPreviewTablesRepositoryFactory _previewTablesRepositoryFactory;

        public PreviewTablePreparer(
            PreviewMaterializationStrategy previewMaterializationStrategy,
            IWarehouseSchemaBuilder warehouseSchemaBuilder,
            IPreviewTablesRepositoryFactory previewTablesRepositoryFactory)
        {
            _previewMaterializationStrategy = previewMaterializationStrategy;
            _warehouseSchemaBuilder = warehouseSchemaBuilder;
            _previewTablesRepositoryFactory = previewTablesRepositoryFactory;
        }

        public (long? totalRows, bool complete) PreparePreview(
            IStagingTablePreviewDefinition previewDefinition,
            IPreviewContext previewContext,
            IWarehouseOperationContext warehouseOperationContext,
            ITableRepository tableRepository,
            IPreviewMaterializerOperations materializerOperations,
            ILastMigrationTimes lastMigrationTimes,
            PreviewSettings previewSettings,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var executor = warehouseOperationContext.CommandExecutor;

            // Publishing runs first and on every call, so the table exists before any count or
            // materialization.
            var tableCreationStatus = PublishPreviewTable(
                previewDefinition,
                tableRepository,
                executor,
                cancellationToken);

            if (tableCreationStatus == TableCreationStatus.ExistsNotDropped &&
                HasBeenPopulated(
                    lastMigrationTimes,
                    cancellationToken))
            {
                var (needsRefreshing, rowCountToUse) = PreviewTableStatus(
                    previewDefinition,
                    previewContext,
                    previewSettings,
                    executor,
                    cancellationToken);

                if (!needsRefreshing)
                {
                    var rowsCount = GetRowsCount(
                        previewDefinition,
                        executor,
                        cancellationToken);

                    // Lifted comparison: if either count is null the result is false; for example,
                    // 800 rows against 1000 wanted gives false, and 1000 against 1000 gives true.
                    var previewIsAlreadyPopulated =
                        rowsCount >= rowCountToUse;

                    return (rowsCount, previewIsAlreadyPopulated);
                }
            }

            // Reached when the table was just created or recreated, was never populated, or needs
            // refreshing; the new row count is returned but marked incomplete.
            var rowCount = _previewMaterializationStrategy.Materialize(
                materializerOperations,
                previewDefinition,
                previewContext,
                previewSettings,
                executor,
                logger,
                cancellationToken);

            return (rowCount, false);
        }

        private TableCreationStatus PublishPreviewTable(
            IStagingTablePreviewDefinition previewDefinition,
            ITableRepository tableRepository,
            IWarehouseCommandExecutor executor,
            CancellationToken cancellationToken)
        {
            // Any required rename runs before the create-or-recreate call on the same id.
            var renamer = new PublishedTableRenameWorker(executor);

            renamer.RenamePublishedTableIfRequired(
                previewDefinition.SourcePreviewTableId,
                tableRepository,
                Log.Logger,
                cancellationToken);

            var tableCreationStatus = executor.CreateOrRecreateTable(
                previewDefinition.SourcePreviewTableId,
                _warehouseSchemaBuilder.BuildForStagingPreview(previewDefinition.PreviewSchema.Columns),
                Log.Logger,
                cancellationToken);

            // The id is recorded as published whatever the creation status.
            tableRepository.PreviewStagingTableRepository.SetPublishedTableId(
                previewDefinition.SourcePreviewTableId);

            // Last migration info is cleared only when the table was not kept as it was.
            if (tableCreationStatus != TableCreationStatus.ExistsNotDropped)
            {
                tableRepository.PreviewStagingTableRepository.ClearStagingTableLastMigrationInfo();
            }

            return tableCreationStatus;
        }

        private static bool HasBeenPopulated(
            ILastMigrationTimes lastMigrationTimes,
            CancellationToken cancellationToken)
        {
            var publishedTableId = lastMigrationTimes
                .RetrievePublishedPreviewStagingTableId(cancellationToken);

            // Any stored published preview table id counts as populated; the id value itself is
            // not compared.
            var hasBeenPopulated = publishedTableId != null;

            return hasBeenPopulated;
        }

        private (bool needsRefreshing, int? rowCountToUse) PreviewTableStatus(
            IStagingTablePreviewDefinition previewDefinition,
            IPreviewContext previewContext,
            PreviewSettings previewSettings,
            IWarehouseCommandExecutor executor,
            CancellationToken cancellationToken)
        {
            var previewTableToUse = previewDefinition.SourcePreviewTableId;
            var materializationSettingSummary = previewDefinition.StagingTableSettingSummary;

            var rowCountToUse = previewSettings
                .NumberOfRowsToUseFor(previewContext.PreviewSize);

            var summary = _previewTablesRepositoryFactory
                .Create(executor)
                .GetSummary(previewTableToUse, cancellationToken);

            // A refresh is needed when no summary is stored, the stored settings JSON differs from
            // the current one, or the stored size is smaller than wanted. For example, stored 500
            // against wanted 1000 refreshes, and a null stored size never triggers this size
            // check. A null wanted count with a non-null stored size does trigger a refresh.
            var needsRefreshing = summary == null ||

                   !summary.Summary.JsonEqual(materializationSettingSummary.PelvazoToCleanJson()) ||

                   !(summary.PreviewSize == null || summary.PreviewSize >= rowCountToUse);

            return (needsRefreshing, rowCountToUse);
        }

        private static long? GetRowsCount(
            IStagingTablePreviewDefinition previewDefinition,
            IWarehouseCommandExecutor executor,
            CancellationToken cancellationToken)
        {
            return executor.GetTableRowCount(
                previewDefinition.SourcePreviewTableId,
                cancellationToken);
        }
    }
}
