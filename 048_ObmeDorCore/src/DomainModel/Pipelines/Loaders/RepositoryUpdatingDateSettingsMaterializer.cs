/*
 * Loads a date-settings pipeline's data into its staging table and keeps the bookkeeping around
 * that load in step. Materialize clears the staging table's preview summary and records a
 * pre-materialization timestamp. InnerMaterialize then reads rows from the data provider for the
 * current process timestamp and hands them to the table populator. Only after the load returns are
 * the setting summary, the published table's last migration time and the post-materialization
 * timestamp written. The repositories and the populator all use the command executor of the
 * injected warehouse operation context.
 */
using Serilog;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	public class RepositoryUpdatingDateSettingsMaterializer : IRepositoryUpdatingDateSettingsMaterializer
	{
		private readonly IFromDateSettingsDataProvider _dataProvider;
		private readonly IStagingPreviewTablesRepositoryFactory _stagingPreviewTablesRepositoryFactory;
		private readonly IWarehouseOperationContext _warehouseOperationContext;
		private readonly ITablePopulator _tablePopulator;
		private readonly IDateSettingsTimestampRepositoryMaterializationUpdater _timestampRepositoryMaterializationUpdaterProvider;
		private readonly TableRepositoryFactory _tableRepositoryFactory;
		private readonly IHasProcessTimestamp _hasProcessTimestamp;

		public RepositoryUpdatingDateSettingsMaterializer
		(
			IFromDateSettingsDataProvider dataProvider
		 , IStagingPreviewTablesRepositoryFactory stagingPreviewTablesRepositoryFactory
		 , IWarehouseOperationContext warehouseOperationContext
		 , ITablePopulator tablePopulator
		 , IDateSettingsTimestampRepositoryMaterializationUpdater timestampRepositoryMaterializationUpdaterProvider
		 , TableRepositoryFactory tableRepositoryFactory
		 , IHasProcessTimestamp hasProcessTimestamp
		)
		{
			_dataProvider = dataProvider;
			_stagingPreviewTablesRepositoryFactory = stagingPreviewTablesRepositoryFactory;
			_warehouseOperationContext = warehouseOperationContext;
			_tablePopulator = tablePopulator;
			_timestampRepositoryMaterializationUpdaterProvider = timestampRepositoryMaterializationUpdaterProvider;
			_tableRepositoryFactory = tableRepositoryFactory;
			_hasProcessTimestamp = hasProcessTimestamp;
		}

		public void Materialize( IPipeline<IFromDateSettingsLoader> pipeline, IStagingTableMaterializationDefinition materializationDefinition, MaterializeDateInfo materializeInfo, ILogger logger, CancellationToken cancellationToken )
		{
			IWarehouseCommandExecutor commandExecutor = _warehouseOperationContext.CommandExecutor;
			// Repositories are created on each call from the context's command executor, so their
			// work goes through the same warehouse context as the load.
			IDataSupplierPipelinePublishedStagingTableRepository publishedStagingTableRepository = _tableRepositoryFactory.Create( pipeline, commandExecutor )
				.StagingTableRepository;
			IStagingPreviewTablesRepository previewTablesRepository = _stagingPreviewTablesRepositoryFactory.Create( commandExecutor );
			// The summary is cleared before loading. If InnerMaterialize throws, none of the later
			// steps run, so the summary stays empty and the last migration time and post timestamp
			// are left unchanged.
			previewTablesRepository.ClearSummary( materializationDefinition.StagingTableId );

			_timestampRepositoryMaterializationUpdaterProvider.UpdateTimestampPreMaterialization( materializationDefinition );

			InnerMaterialize( pipeline, materializationDefinition, materializeInfo, logger, cancellationToken );

			previewTablesRepository.SetStagingTableMaterializationSettingSummary( materializationDefinition.StagingTableId, materializationDefinition.StagingTableSettingSummary );

			publishedStagingTableRepository.UpdateStagingTableLastMigrationTime();
			_timestampRepositoryMaterializationUpdaterProvider.UpdateTimestampPostMaterialization( materializationDefinition, _hasProcessTimestamp.Get() );
		}

		private void InnerMaterialize( IPipeline<IFromDateSettingsLoader> pipeline, IStagingTableMaterializationDefinition materializationDefinition,
			MaterializeDateInfo materializeDateInfo, ILogger logger, CancellationToken cancellationToken )
		{
			// A fresh MaterializeInfo is attached to the caller's MaterializeDateInfo before
			// Populate fills it, so the caller sees the populator's results through that object.
			var materializeInfo = new MaterializeInfo();
			materializeDateInfo.MaterializeInfo = materializeInfo;

			// This read and the post-materialization update each call Get on the process timestamp
			// provider separately.
			ProcessTimeStamp timeStamp = _hasProcessTimestamp.Get();

			IStreamDataTable dataReader = _dataProvider.ReadData( pipeline, timeStamp );

			_tablePopulator
				.Populate( materializeInfo, _warehouseOperationContext.CommandExecutor, materializationDefinition.StagingTableId, dataReader, logger, cancellationToken );
		}
	}
}
