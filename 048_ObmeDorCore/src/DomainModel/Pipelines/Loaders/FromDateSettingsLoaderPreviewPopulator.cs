/*
 * Prepares the preview for a date-settings loader. It builds the preview options from a table
 * repository, a preview state manager, the last migration times, preview operations, unlimited
 * preview settings and the loader's preview table lock. It then asks the preview preparer for a
 * preview table. Depending on the result, it marks the preview context as a sample, and it always
 * adds the preview table to the context's views.
 */
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Preview;
using NodaTime;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    public class FromDateSettingsLoaderPreviewPopulator
    {
        private readonly IPreviewPreparer _previewPreparer;
        private readonly IDateSettingsPreviewOperations _previewOperations;
        private readonly FromDateSettingsLoaderSettingSummaryProvider _settingSummaryProvider;
        private readonly FromDateSettingsProcessedTablePreviewStateManagerFactory _previewStateManagerFactory;
        private readonly TableRepositoryFactory _tableRepositoryFactory;

        public FromDateSettingsLoaderPreviewPopulator(
            IPreviewPreparer previewPreparer,
            IDateSettingsPreviewOperations previewOperations,
            FromDateSettingsLoaderSettingSummaryProvider settingSummaryProvider,
            FromDateSettingsProcessedTablePreviewStateManagerFactory previewStateManagerFactory,
            TableRepositoryFactory tableRepositoryFactory
        ) {
            _previewPreparer = previewPreparer;
            _previewOperations = previewOperations;
            _settingSummaryProvider = settingSummaryProvider;
            _previewStateManagerFactory = previewStateManagerFactory;
            _tableRepositoryFactory = tableRepositoryFactory;
        }

        public void Populate(
            IPipeline<IFromDateSettingsLoader> pipeline,
            IPreviewContext previewContext,
            IWarehouseOperationContext warehouseOperationContext,
            CancellationToken cancellationToken
        ) {
            var commandExecutor = warehouseOperationContext.CommandExecutor;

            // This repository is created from the pipeline alone, with no data supplier, and the
            // same instance feeds both the options and LastMigrationTimes.
            var tableRepository = _tableRepositoryFactory.Create(
                pipeline,
                commandExecutor
            );
            var stagingTablePreviewDefinition = new FromDateSettingsLoaderStagingTablePreviewDefinition(
                previewContext,
                pipeline.Loader,
                _settingSummaryProvider
            );

            // The same settings object is used both in the options and in the sample check below,
            // so the two agree on the row limit.
            var previewSettings = PreviewSettings.Unlimited;
            var previewOptions = new PreparePreviewOptions(
                tableRepository,
                _previewStateManagerFactory.Create(
                    pipeline,
                    stagingTablePreviewDefinition
                ),
                new LastMigrationTimes(
                    tableRepository
                ),
                _previewOperations.Create(
                    pipeline,
                    commandExecutor
                ),
                previewSettings,
                pipeline.Loader.PreviewTableLock
            );
            
            var result = _previewPreparer.PreparePreview(
                stagingTablePreviewDefinition,
                previewContext: previewContext,
                warehouseOperationContext: warehouseOperationContext,
                options: previewOptions,
                cancellationToken: cancellationToken
            );
            // The context is marked as a sample if the table was populated, if the row count is
            // unknown, or if the count reaches the limit for this preview size. For example, with
            // a limit of 1000, a count of 1000 marks it, while 999 with TablePopulated false does
            // not. The HasValue check comes first, so the comparison only runs when a count
            // exists.
            if (result.TablePopulated || !result.RowCount.HasValue || result.RowCount >= previewSettings.NumberOfRowsToUseFor(previewContext.PreviewSize))
                previewContext.MarkAsSample();
            // The preview table is added as a view whether or not the context was marked as a
            // sample.
            previewContext.AddView(result.PreviewTableId);
        }
    }


}
