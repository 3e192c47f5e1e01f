/*
 * Builds and registers the preview for a data-entry loader's staging table. Populate creates a
 * table repository bound to the warehouse command executor, wraps the pipeline in a staging-table
 * preview definition, and bundles the repository, a state manager, migration times, preview
 * operations, unlimited settings and the loader's preview table lock into options for the preview
 * preparer. From the preparer's result it decides whether the preview context counts as a sample,
 * then adds the result's preview table as a view.
 */
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.SqlGraph;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	[SingleInstance]
	public class FromDataEntryLoaderPreviewPopulator
	{
		public FromDataEntryLoaderPreviewPopulator(
			IPreviewPreparer previewPreparer,
			IDataEntryPreviewOperations previewOperations,
			FromDataEntryProcessedTablePreviewStateManagerFactory previewStateManagerFactory,
			FromDataEntryLoaderSettingSummaryProvider settingSummaryProvider,
			TableRepositoryFactory tableRepositoryFactory
		)
		{
			this.previewPreparer = previewPreparer;
			this.previewOperations = previewOperations;
			this.previewStateManagerFactory = previewStateManagerFactory;
			this.settingSummaryProvider = settingSummaryProvider;
			this.tableRepositoryFactory = tableRepositoryFactory;
		}

		private readonly IPreviewPreparer previewPreparer;
		private readonly IDataEntryPreviewOperations previewOperations;
		private readonly FromDataEntryProcessedTablePreviewStateManagerFactory previewStateManagerFactory;
		private readonly FromDataEntryLoaderSettingSummaryProvider settingSummaryProvider;
		private readonly TableRepositoryFactory tableRepositoryFactory;

		public void Populate(
			IPipeline<IFromDataEntryLoader> pipeline,
			IPreviewContext previewContext,
			IWarehouseOperationContext warehouseOperationContext,
			CancellationToken cancellationToken
		)
		{
			// One repository instance feeds both the options and the migration-time lookup, so
			// both read tables through the same command executor.
			var tableRepository = tableRepositoryFactory.Create(pipeline, warehouseOperationContext.CommandExecutor);
			var definition = new FromDataEntryLoaderStagingTablePreviewDefinition(
				previewContext,
				pipeline,
				settingSummaryProvider
			);
			// The same settings object goes into the options and supplies the row threshold below,
			// keeping the preparation and the sample check consistent.
			var previewSettings = PreviewSettings.Unlimited;
			var prepareOptions = new PreparePreviewOptions(
				tableRepository,
				previewStateManagerFactory.Create(pipeline, definition, warehouseOperationContext),
				new LastMigrationTimes(tableRepository),
				previewOperations.Create(pipeline, warehouseOperationContext.CommandExecutor),
				previewSettings,
				pipeline.Loader.PreviewTableLock
			);

			var result = previewPreparer.PreparePreview(definition, previewContext, warehouseOperationContext, prepareOptions, cancellationToken);
			// The preview is marked as a sample when the table was populated, when no row count
			// comes back, or when the count reaches the row limit for the requested preview size.
			// Only a known count below that limit leaves it unmarked.
			if (result.TablePopulated ||
				result.RowCount is not {} totalRowCount ||
				totalRowCount >= previewSettings.NumberOfRowsToUseFor(previewContext.PreviewSize))
			{
				previewContext.MarkAsSample();
			}
			// The view is added whether or not the preview was marked as a sample.
			previewContext.AddView(result.PreviewTableId);
		}
	}
}
