/*
 * Builds the preview view for a pipeline whose loader reads from a data source table. Populate
 * picks the virtual data suppliers to preview, reads the published staging and preview table ids,
 * staging migration times and stored preview summaries once, then prepares a preview for every
 * data supplier behind each virtual supplier, running those suppliers in parallel. The
 * per-supplier results are combined into one union query, which becomes a view named after the
 * preview context's staging table and is registered with that context. The two nested classes hand
 * the precomputed values to the preview preparer through the interfaces it takes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Pelvazo.Async;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Every field is readonly and set only in the constructor, so instances hold no per-call state;
/// everything a call needs is passed down as arguments.
/// </summary>
public class FromDataSourceTableLoaderPreviewPopulator {
	private readonly IReadOnlyModel model;
	private readonly IPreviewPreparer previewPreparer;
	private readonly IVirtualDataSuppliersProvider virtualDataSuppliersProvider;
	private readonly IDataSuppliersProvider dataSuppliersProvider;
	private readonly IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider;
	private readonly IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform;
	private readonly IDataSupplierParameterResolverFactory parameterResolverFactory;
	private readonly IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory;
	private readonly IPreviewTablesRepositoryFactory previewTablesRepositoryFactory;
	private readonly IWarehouseSchemaBuilder warehouseSchemaBuilder;
	private readonly IPreviewUnionQueryGenerator previewUnionQueryGenerator;
	private readonly IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory;
	private readonly IDataSupplierPreviewTableIdProvider dataSupplierPreviewTableIdProvider;
	private readonly TableRepositoryFactory tableRepositoryFactory;
	private readonly IDataSourceTablePreviewOperations previewOperations;
	private readonly IDataSupplierMaterializationSettingSummaryProvider settingSummaryProvider;
	private readonly ILogger logger;

	public FromDataSourceTableLoaderPreviewPopulator(IReadOnlyModel model,
		IPreviewPreparer previewPreparer,
		IVirtualDataSuppliersProvider virtualDataSuppliersProvider,
		IDataSuppliersProvider dataSuppliersProvider,
		IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider,
		IFromDataSourceLoaderInitialStreamTransform fromDataSourceLoaderInitialStreamTransform,
		IDataSupplierParameterResolverFactory parameterResolverFactory,
		IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory,
		IPreviewTablesRepositoryFactory previewTablesRepositoryFactory,
		IWarehouseSchemaBuilder warehouseSchemaBuilder,
		IPreviewUnionQueryGenerator previewUnionQueryGenerator,
		IFromDataSourceTableLoaderStreamTransformFactory streamTransformFactory,
		IDataSupplierPreviewTableIdProvider dataSupplierPreviewTableIdProvider,
		TableRepositoryFactory tableRepositoryFactory,
		IDataSourceTablePreviewOperations previewOperations,
		IDataSupplierMaterializationSettingSummaryProvider settingSummaryProvider,
		ILogger logger) {
		this.model = model;
		this.previewPreparer = previewPreparer;
		this.virtualDataSuppliersProvider = virtualDataSuppliersProvider;
		this.dataSuppliersProvider = dataSuppliersProvider;
		this.dataSupplierStagingTableIdProvider = dataSupplierStagingTableIdProvider;
		this.fromDataSourceLoaderInitialStreamTransform = fromDataSourceLoaderInitialStreamTransform;
		this.parameterResolverFactory = parameterResolverFactory;
		this.publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
		this.previewTablesRepositoryFactory = previewTablesRepositoryFactory;
		this.warehouseSchemaBuilder = warehouseSchemaBuilder;
		this.previewUnionQueryGenerator = previewUnionQueryGenerator;
		this.streamTransformFactory = streamTransformFactory;
		this.dataSupplierPreviewTableIdProvider = dataSupplierPreviewTableIdProvider;
		this.tableRepositoryFactory = tableRepositoryFactory;
		this.previewOperations = previewOperations;
		this.settingSummaryProvider = settingSummaryProvider;
		this.logger = logger;
	}

	public async Task Populate(IPipeline<IFromDataSourceTableLoader> pipeline,
		bool useProcessedDataIfAvailable,
		IPreviewContext previewContext,
		IWarehouseOperationContext warehouseOperationContext,
		CancellationToken cancellationToken) {
		IWarehouseCommandExecutor commandExecutor = warehouseOperationContext.CommandExecutor;
		IPublishedStagingTablesRepository publishedTablesRepository = publishedStagingTablesRepositoryFactory.Create(commandExecutor);
		IPreviewTablesRepository previewTablesRepository = previewTablesRepositoryFactory.Create(commandExecutor);

		IReadOnlyList<IVirtualDataSupplier> virtualDataSuppliers;
		// Unless the data source profiles additional sources, only the primary data source's
		// supplier is previewed. If it has none, the list is empty and the check below returns
		// early.
		if (!pipeline.Loader.DataSource.Resolve().ProfileSettings.ProfileAdditionalSources) {
			Maybe<IVirtualDataSupplier> maybeVirtualDataSupplier = virtualDataSuppliersProvider.GetPrimaryDataSourceDataSupplier(pipeline.Loader);
			virtualDataSuppliers = maybeVirtualDataSupplier.Select<IReadOnlyList<IVirtualDataSupplier>>(v => v.ToEnumerable())
				.Or(Array.Empty<IVirtualDataSupplier>());
		}
		else {
			// Materialized so that the emptiness check and the async iteration below enumerate the
			// same fixed list.
			IReadOnlyList<IVirtualDataSupplier> allVirtualDataSuppliers = virtualDataSuppliersProvider.GetVirtualDataSuppliers(pipeline.Loader).ToList();
			virtualDataSuppliers = allVirtualDataSuppliers;
		}

		// Returning here skips every repository read and leaves no view created or registered in
		// the preview context.
		if (virtualDataSuppliers.None()) {
			logger.Warning("Missing '{TableName}' source table when populating", pipeline.Loader.PrimarySourceTable.Table);
			return;
		}

		// Each repository result is re-keyed by its DataSupplierId. ToDictionary throws if two
		// entries share a DataSupplierId.
		Dictionary<DataSupplierId, Maybe<WarehouseTimeStamp>> stagingMigrationTimes = publishedTablesRepository
			.RetrieveAllStagingTableLastMigrationTime(pipeline.Id, cancellationToken)
			.ToDictionary(v => v.Key.DataSupplierId, v => v.Value);
		Dictionary<DataSupplierId, NamedTableId> publishedStagingTables = publishedTablesRepository
			.RetrieveAllStagingTableIds(pipeline.Id, cancellationToken).ToDictionary(v => v.Key.DataSupplierId, v => v.Value);
		Dictionary<DataSupplierId, NamedTableId> publishedPreviewTables = publishedTablesRepository
			.RetrieveAllPreviewStagingTableIds(pipeline.Id, cancellationToken).ToDictionary(v => v.Key.DataSupplierId, v => v.Value);

		// Summaries are keyed by resolved NamedTableId and loaded once. They are shared read-only
		// by every parallel PreparePreview call.
		IDictionary<NamedTableId, StoredTablePreviewSummary> allSummaries = previewTablesRepository.GetAllSummaries(cancellationToken);

		// Each virtual supplier yields a PLINQ query, which is deferred. PreparePreview therefore
		// runs when this flattening enumerates it, and the results from all virtual suppliers end
		// up in one list.
		List<DataSourceTablePreviewSourceResult> dataSourceTables = await virtualDataSuppliers
			.SelectManyAsync(async (vds, ct) => await PreviewVirtualDataSupplier(
				vds,
				pipeline,
				previewContext,
				warehouseOperationContext,
				allSummaries,
				stagingMigrationTimes,
				publishedStagingTables,
				publishedPreviewTables,
				ct).ConfigureAwait(false))
			.ToListAsync(cancellationToken).ConfigureAwait(false);

		// The union covers every per-supplier staging result. useProcessedDataIfAvailable is only
		// passed through to the generator.
		SqlGraph.QSelect unionQuery = previewUnionQueryGenerator.GenerateUnionQuery(pipeline.Loader, previewContext, dataSourceTables,
			useProcessedDataIfAvailable);
		// The view is created first and registered second, so the context only records a view once
		// the create call has returned.
		warehouseOperationContext.CommandExecutor.CreateViewForPreview(previewContext.StagingTable, unionQuery, logger, cancellationToken);
		previewContext.AddView(previewContext.StagingTable);
	}

	/// <summary>
	/// Returns a deferred parallel query with one preview result per data supplier behind the given
	/// virtual supplier. Only the schema lookup runs before returning.
	/// </summary>
	private async Task<IEnumerable<DataSourceTablePreviewSourceResult>> PreviewVirtualDataSupplier(IVirtualDataSupplier virtualDataSupplier,
		IPipeline<IFromDataSourceTableLoader> pipeline,
		IPreviewContext previewContext,
		IWarehouseOperationContext warehouseOperationContext,
		IDictionary<NamedTableId, StoredTablePreviewSummary> allSummaries,
		IDictionary<DataSupplierId, Maybe<WarehouseTimeStamp>> stagingMigrationTimes,
		IDictionary<DataSupplierId, NamedTableId> publishedStagingTables,
		IDictionary<DataSupplierId, NamedTableId> publishedPreviewTables,
		CancellationToken cancellationToken) {
		// Fetch all table schemas up front, providing them as a cache when processing in parallel
		IList<IDataSupplier> allSources = (await dataSuppliersProvider.GetAllDataSuppliersAsync(virtualDataSupplier, cancellationToken).ConfigureAwait(false)).ToList();
		// One batched schema lookup covers every supplier's staging table. Its keys are the
		// unresolved ids from the staging table id provider, and the whole dictionary is passed to
		// each supplier's state manager.
		IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> allSchemas = warehouseOperationContext.CommandExecutor.GetWarehouseTableSchemas(allSources
			.Select(d => dataSupplierStagingTableIdProvider.GetStagingTableId(d, pipeline)).ToList(), cancellationToken);

		ProcessSettings processSettings = virtualDataSupplier.DataSource.ProcessSettings;
		// The parallelism limit comes from the virtual supplier's data source settings, and PLINQ
		// throws if it is below 1. The shared dictionaries reach several threads at once, and this
		// code only reads them.
		return allSources.AsParallel().WithDegreeOfParallelism(processSettings.MaxParallelMaterializeSource)
			.Select(supplier => PreparePreview(supplier, pipeline, previewContext, warehouseOperationContext, allSchemas, allSummaries,
				stagingMigrationTimes, publishedStagingTables, publishedPreviewTables, cancellationToken));
	}

	/// <summary>
	/// Wires up the per-supplier collaborators from the prefetched data and delegates the actual
	/// work to the preview preparer. It returns the staging table, the affected row count, whether
	/// the schema changed, and the preview schema.
	/// </summary>
	private DataSourceTablePreviewSourceResult PreparePreview(IDataSupplier dataSupplier,
		IPipeline<IFromDataSourceTableLoader> pipeline,
		IPreviewContext previewContext,
		IWarehouseOperationContext warehouseOperationContext,
		IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> allSchemas,
		IDictionary<NamedTableId, StoredTablePreviewSummary> allSummaries,
		IDictionary<DataSupplierId, Maybe<WarehouseTimeStamp>> stagingMigrationTimes,
		IDictionary<DataSupplierId, NamedTableId> publishedStagingTables,
		IDictionary<DataSupplierId, NamedTableId> publishedPreviewTables,
		CancellationToken cancellationToken) {
		IWarehouseCommandExecutor commandExecutor = warehouseOperationContext.CommandExecutor;
		DataSupplierId dataSupplierId = DataSupplierId.FromDataSupplier(dataSupplier);
		// The id is resolved against the executor's schema info because allSummaries is keyed by
		// resolved NamedTableId, whereas allSchemas keeps the unresolved form.
		NamedTableId stagingTableId = commandExecutor.SchemaInfo.Resolve(dataSupplierStagingTableIdProvider.GetStagingTableId(dataSupplier, pipeline));

		ITableRepository tableRepository = tableRepositoryFactory.Create(pipeline, dataSupplier, commandExecutor);

		var previewDefinition = new DataSupplierSourceTablePreviewDefinition(model, pipeline, dataSupplier, streamTransformFactory, fromDataSourceLoaderInitialStreamTransform, dataSupplierPreviewTableIdProvider, parameterResolverFactory, dataSupplierStagingTableIdProvider, settingSummaryProvider);
		// The comparer reads the stored summary with a null-conditional, so a null previous
		// summary is compared as null JSON.
		var previewSummaryComparer = new PreComputedStagingTablePreviewSummaryComparer(allSummaries.Get(stagingTableId));
		// The staging preview schema is built from the definition's staging columns. The published
		// staging table id comes from the dictionary prefetched in Populate.
		var previewTableManager = new FromDataSourceTableStagingTablePreviewStateManager(previewSummaryComparer, commandExecutor,
			warehouseSchemaBuilder.BuildForStagingPreview(previewDefinition.Schemas.StagingSchema.Columns), allSchemas,
			publishedStagingTables.Get(dataSupplierId));
		// Pairs this supplier's prefetched migration time with its published preview staging table
		// id.
		var lastMigrationTimes = new PreComputedLastMigrationTimes(stagingMigrationTimes.Get(dataSupplierId),
			publishedPreviewTables.Get(dataSupplierId));
		PreviewSettings previewSettings = dataSupplier.DataSource.PreviewSettings;
		// The preview settings and the loader's preview table lock travel with the options. The
		// same settings object is also returned in the result for the union query.
		var prepareArguments = new PreparePreviewOptions(tableRepository, previewTableManager, lastMigrationTimes,
			previewOperations.Create(pipeline, dataSupplier, previewDefinition, previewContext, commandExecutor),
			previewSettings, pipeline.Loader.PreviewTableLock);
		var (stagingTable, rowsAffected, schemaChanged) = previewPreparer.PreparePreview(previewDefinition, previewContext, warehouseOperationContext,
			prepareArguments, cancellationToken);
		return new DataSourceTablePreviewSourceResult(stagingTable, previewSettings, rowsAffected, schemaChanged, previewDefinition.PreviewSchema);
	}

	/// <summary>
	/// Answers the last-migration-time queries from values captured at construction. It ignores the
	/// cancellation token and performs no lookup.
	/// </summary>
	private class PreComputedLastMigrationTimes : ILastMigrationTimes {
		private readonly Maybe<WarehouseTimeStamp> stagingMigrationTime;
		private readonly NamedTableId publishedPreviewStagingTableId;

		public PreComputedLastMigrationTimes(Maybe<WarehouseTimeStamp> stagingMigrationTime, NamedTableId publishedPreviewStagingTableId) {
			this.stagingMigrationTime = stagingMigrationTime;
			this.publishedPreviewStagingTableId = publishedPreviewStagingTableId;
		}

		public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastModifiedTime(CancellationToken cancellationToken) {
			return stagingMigrationTime;
		}

		public NamedTableId RetrievePublishedPreviewStagingTableId(CancellationToken cancellationToken) {
			return publishedPreviewStagingTableId;
		}
	}

	/// <summary>
	/// Treats the preview as unchanged when the stored summary's JSON matches the current
	/// definition's staging setting summary. The executor and token arguments go unused.
	/// </summary>
	private class PreComputedStagingTablePreviewSummaryComparer : IStagingTablePreviewSummaryComparer {
		private readonly StoredTablePreviewSummary previousSummary;

		public PreComputedStagingTablePreviewSummaryComparer(StoredTablePreviewSummary previousSummary) {
			this.previousSummary = previousSummary;
		}

		public bool SummariesEqual(IStagingTablePreviewDefinition previewDefinition, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken) {
			// The current summary is serialized with PelvazoToCleanJson on every call, and
			// JsonComparer decides equality structurally on the two JSON forms.
			return JsonComparer.JsonEqual(previousSummary?.Summary, previewDefinition.StagingTableSettingSummary.PelvazoToCleanJson());
		}
	}
}
