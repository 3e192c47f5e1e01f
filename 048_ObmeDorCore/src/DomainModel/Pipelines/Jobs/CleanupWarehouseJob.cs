/*
 * Removes warehouse objects that the current model no longer uses and clears the records that
 * track them. PerformAction builds one repository per kind of published object over the warehouse
 * command executor. It then runs three retryable steps in a fixed order: drop every published
 * view, drop relationships that reference known tables, then drop and unregister tables whose
 * pipeline, step, data supplier or settings no longer match the model. Model lookups go through
 * two lazily built caches: a map of pipelines keyed by id and a set of rest result tables used by
 * any step. Any failure other than cancellation is logged and kept in Exception instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.SqlGraph;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
	internal class CleanupWarehouseJob : Job, ICleanupWarehouseJob
	{
		private readonly IReadOnlyModel _model;
		private readonly IDataMigrationRetryableOperationRunner _retryableOperationRunner;
		private readonly IWarehouseOperationContext _warehouseOperationContext;
		/// <summary>
		/// Each repository factory from here down is used once per PerformAction call, to create a
		/// repository bound to the warehouse operation context's command executor.
		/// </summary>
		private IPipelinePublishedWarehouseTablesRepositoryFactory _pipelinePublishedWarehouseTablesRepositoryFactory;
		private IPublishedWarehouseIncrementalTablesRepositoryFactory _publishedWarehouseIncrementalTablesRepositoryFactory;
		private IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;
		private IPublishedStagingIncrementalTablesRepositoryFactory _publishedStagingIncrementalTablesRepositoryFactory;
		private Core.IncrementalLoad.IWarehouseProcessTimestampsRepositoryFactory _warehouseProcessTimestampsFactory;
		private IPublishedRestTablesRepositoryFactory _publishedRestTablesRepositoryFactory;
		private IPublishedForecastingTablesRepositoryFactory _publishedForecastingTablesRepositoryFactory;
		private IPublishedHistoryTablesRepositoryFactory _publishedHistoryTablesRepositoryFactory;
		private readonly ILoaderDataSupplierIdsProvider _loaderDataSupplierIdsProvider;
		private readonly IPublishedWarehouseRelationshipDropper _publishedWarehouseRelationshipDropper;
		private readonly ProcessOptions _processOptions;
		/// <summary>
		/// Map from pipeline id to pipeline, built from the model on first use; every model lookup
		/// in the cleanup helpers goes through GetPipeline and so through this map.
		/// </summary>
		private readonly Lazy<IDictionary<Guid, IPipeline>> _pipelineLookup;
		/// <summary>
		/// Every rest result table id that any step of any pipeline maps to; a published rest table
		/// outside this set is dropped.
		/// </summary>
		private readonly Lazy<HashSet<RestResultTableId>> _allUsedRestTables;

		/// <summary>
		/// processTableIdGenerator is not kept in a field; it lives only inside the closure for
		/// _allUsedRestTables, so it must stay usable until that set is first built.
		/// </summary>
		public CleanupWarehouseJob(IReadOnlyModel model,
		                           IDataMigrationRetryableOperationRunner retryableOperationRunner,
		                           IWarehouseOperationContext warehouseOperationContext,
		                           IPipelinePublishedWarehouseTablesRepositoryFactory pipelinePublishedWarehouseTablesRepositoryFactory,
		                           IPublishedWarehouseIncrementalTablesRepositoryFactory publishedWarehouseIncrementalTablesRepositoryFactory,
		                           IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory,
		                           IPublishedStagingIncrementalTablesRepositoryFactory publishedStagingIncrementalTablesRepositoryFactory,
		                           Core.IncrementalLoad.IWarehouseProcessTimestampsRepositoryFactory warehouseProcessTimestampsFactory,
		                           IPublishedRestTablesRepositoryFactory publishedRestTablesRepositoryFactory,
		                           IPublishedForecastingTablesRepositoryFactory publishedForecastingTablesRepositoryFactory,
		                           IPublishedHistoryTablesRepositoryFactory publishedHistoryTablesRepositoryFactory,
		                           ILoaderDataSupplierIdsProvider loaderDataSupplierIdsProvider,
		                           IPublishedWarehouseRelationshipDropper publishedWarehouseRelationshipDropper,
		                           ProcessOptions processOptions,
		                           Relational.IProcessTableIdGenerator processTableIdGenerator)
		{
			_model = model;
			_retryableOperationRunner = retryableOperationRunner;
			_warehouseOperationContext = warehouseOperationContext;
			_pipelinePublishedWarehouseTablesRepositoryFactory = pipelinePublishedWarehouseTablesRepositoryFactory;
			_publishedWarehouseIncrementalTablesRepositoryFactory = publishedWarehouseIncrementalTablesRepositoryFactory;
			_publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
			_publishedStagingIncrementalTablesRepositoryFactory = publishedStagingIncrementalTablesRepositoryFactory;
			_warehouseProcessTimestampsFactory = warehouseProcessTimestampsFactory;
			_publishedRestTablesRepositoryFactory = publishedRestTablesRepositoryFactory;
			_publishedForecastingTablesRepositoryFactory = publishedForecastingTablesRepositoryFactory;
			_publishedHistoryTablesRepositoryFactory = publishedHistoryTablesRepositoryFactory;
			_loaderDataSupplierIdsProvider = loaderDataSupplierIdsProvider;
			_publishedWarehouseRelationshipDropper = publishedWarehouseRelationshipDropper;
			_processOptions = processOptions;
			// A Lazy created with only a factory uses thread-safe ExecutionAndPublication mode,
			// which matters because GetPipeline is reached from the parallel staging cleanup.
			_pipelineLookup = new Lazy<IDictionary<Guid, IPipeline>>(() => BuildPipelineLookup(_model));
			_allUsedRestTables = new Lazy<HashSet<RestResultTableId>>(() => BuildAllUsedRestTables(_model, processTableIdGenerator));
		}

		/// <summary>
		/// Continue when the PermitErrorsInInitializeWarehouse switch is on, otherwise Fail; the
		/// switch is read on every access, so its state at that moment applies.
		/// </summary>
		public override JobErrorBehavior ErrorBehavior
		{
			get
			{
				if (ModellerCoreSwitch.PermitErrorsInInitializeWarehouse.Enabled)
				{
					return JobErrorBehavior.Continue;
				}

				return JobErrorBehavior.Fail;
			}
		}

		/// <summary>
		/// Assigned only in PerformAction's catch; a non-null value is what makes IsInError true.
		/// </summary>
		public Exception Exception { get; private set; }


		protected override bool IsInError => Exception != null;

		protected override void PerformAction(ILogger logger,
		                                      CancellationToken cancellationToken)
		{
			try
			{
				logger.Debug("Deleting unused warehouse objects");

				// The repositories are created once, outside the retry lambdas, so every retry
				// attempt reuses the same instances and the same command executor.
				var pipelinePublishedWarehouseTablesRepository = _pipelinePublishedWarehouseTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
				var publishedWarehouseIncrementalTablesRepository = _publishedWarehouseIncrementalTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
				var publishedStagingTablesRepository = _publishedStagingTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
				var publishedStagingIncrementalTablesRepository = _publishedStagingIncrementalTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
				var publishedRestTablesRepository = _publishedRestTablesRepositoryFactory.CreateRepository(_warehouseOperationContext.CommandExecutor);
				var publishedForecastingTablesRepository = _publishedForecastingTablesRepositoryFactory.CreateRepository(_warehouseOperationContext.CommandExecutor);
				var publishedHistoryTablesRepository = _publishedHistoryTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);

				// Views go first, relationships second and tables last. Each step is wrapped in
				// its own retry call, so retrying one step does not rerun the earlier ones, and a
				// step that finally throws skips the later ones.
				_retryableOperationRunner.RunWithRetry(ct =>
					                                       {
						                                       CleanupPublishedViews(_warehouseOperationContext, logger, ct);
					                                       },
				                                       logger,
				                                       cancellationToken);
				_retryableOperationRunner.RunWithRetry(ct =>
					                                       {
						                                       CleanupPublishedRelationships(pipelinePublishedWarehouseTablesRepository,
						                                                                     _warehouseOperationContext.CommandExecutor,
						                                                                     logger,
						                                                                     ct);
					                                       },
				                                       logger,
				                                       cancellationToken);
				_retryableOperationRunner.RunWithRetry(ct =>
					                                       {
						                                       CleanupPublishedTables(pipelinePublishedWarehouseTablesRepository,
						                                                              publishedWarehouseIncrementalTablesRepository,
						                                                              publishedStagingTablesRepository,
						                                                              publishedStagingIncrementalTablesRepository,
						                                                              publishedRestTablesRepository,
						                                                              publishedForecastingTablesRepository,
						                                                              publishedHistoryTablesRepository,
						                                                              _warehouseOperationContext.CommandExecutor,
						                                                              logger,
						                                                              ct);
					                                       },
				                                       logger,
				                                       cancellationToken);

				// Runs once, outside any retry, and only after all three cleanup steps returned
				// without throwing, since any failure jumps straight to the catch.
				if (ModellerCoreSwitch.SchemaBinding.Enabled)
				{
					var warehouseProcessTimestampsRepository = _warehouseProcessTimestampsFactory.Create(_warehouseOperationContext.CommandExecutor);
					warehouseProcessTimestampsRepository.RemoveAll();
				}
			}
			catch (Exception ex) when (ex is not OperationCanceledException)
			{
				// The filter lets OperationCanceledException escape to the caller; any other error
				// is logged as a warning and recorded rather than rethrown, so the outcome is read
				// from Exception and IsInError.
				logger.Warning(ex, "An error occurred whilst deleting unused warehouse objects");
				Exception = ex;
			}
		}

		/// <summary>
		/// Passes the dropper every table id that is either recorded as a published warehouse table
		/// of any pipeline, whether or not that pipeline is still in the model, or is the current
		/// warehouse table of a model pipeline, resolved through the schema info. Distinct removes
		/// the overlap when a pipeline's current table is also on record. Because this runs before
		/// CleanupPublishedTables, relationships on these tables are gone before any of them is
		/// dropped.
		/// </summary>
		private void CleanupPublishedRelationships(IPipelinePublishedWarehouseTablesRepository pipelinePublishedWarehouseTablesRepository,
		                                           Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                           ILogger logger,
		                                           CancellationToken cancellationToken)
		{
			logger.Debug("Cleaning published relationships");

			var usedReferenceDependencies = pipelinePublishedWarehouseTablesRepository.RetrieveAllTableIds(cancellationToken)
			                                                                          .Values.SelectMany(values => values)
			                                                                          .Concat(_model.AllPipelines.Select(p => _warehouseOperationContext.CommandExecutor.SchemaInfo.Resolve(p.WarehouseTableId)))
			                                                                          .Distinct();

			_publishedWarehouseRelationshipDropper.DropRelationshipsThatReferenceTables(usedReferenceDependencies, commandExecutor, logger, cancellationToken);
		}

		/// <summary>
		/// Every published view is dropped, whether or not the model still uses it, in the order
		/// the repository returns them. Only then is the whole published-view record cleared in one
		/// call. If a drop throws, the clear is never reached, so the records still list the views
		/// for a later attempt.
		/// </summary>
		private static void CleanupPublishedViews(IWarehouseOperationContext warehouseOperationContext,
		                                          ILogger logger,
		                                          CancellationToken cancellationToken)
		{
			logger.Debug("Cleaning published views");
			warehouseOperationContext.PublishedViewRepository.RetrievePublishedViewsInDependencyOrder(cancellationToken).ForEach(v =>
			                                                                                                                       {
				                                                                                                                       warehouseOperationContext.CommandExecutor.DropView(v.TableId, cancellationToken);
			                                                                                                                       });
			warehouseOperationContext.PublishedViewRepository.ClearPublishedViews(cancellationToken);
		}

		/// <summary>
		/// Works through each kind of published table in turn: warehouse and incremental warehouse,
		/// forecasting, change-tracking history, staging and incremental staging, then rest. For
		/// each kind it decides from the model which recorded tables are stale, drops them and
		/// clears their records, leaving tables still in use alone.
		/// </summary>
		private void CleanupPublishedTables(IPipelinePublishedWarehouseTablesRepository pipelinePublishedWarehouseTablesRepository,
		                                    IPublishedWarehouseIncrementalTablesRepository publishedWarehouseIncrementalTablesRepository,
		                                    IPublishedStagingTablesRepository publishedStagingTablesRepository,
		                                    IPublishedStagingIncrementalTablesRepository publishedStagingIncrementalTablesRepository,
		                                    IPublishedRestTablesRepository publishedRestTablesRepository,
		                                    IPublishedForecastingTablesRepository publishedForecastingTablesRepository,
		                                    IPublishedHistoryTablesRepository publishedHistoryTablesRepository,
		                                    Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                    ILogger logger,
		                                    CancellationToken cancellationToken)
		{
			{
				logger.Debug("Cleaning published warehouse tables");
				// A pipeline id absent from the model marks all its recorded warehouse tables as
				// stale; tables of pipelines still in the model are not touched here.
				pipelinePublishedWarehouseTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                          .Where(kvp => PipelineIsNotInModel(kvp.Key))
				                                          .ForEach(kvp => DropWarehouseTables(commandExecutor, pipelinePublishedWarehouseTablesRepository, kvp.Key, kvp.Value, cancellationToken));
				// Incremental warehouse tables follow the same rule with the same pipeline ids;
				// this call binds to the DropIncrementalTables overload that takes the warehouse
				// incremental repository.
				publishedWarehouseIncrementalTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                             .Where(kvp => PipelineIsNotInModel(kvp.Key))
				                                             .ForEach(kvp => DropIncrementalTables(commandExecutor, publishedWarehouseIncrementalTablesRepository, kvp.Key, kvp.Value, cancellationToken));
			}

			{
				// A forecasting table is dropped unless the step recorded with it still exists and
				// its settings yield that same table id. GetForecastTableUsedByStep gives null
				// when the pipeline or step is gone, so for those entries the stored id is
				// compared with null. A step whose ResultTable setting changed also no longer
				// matches its stored id.
				publishedForecastingTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                    .Where(tableDetails => GetForecastTableUsedByStep(tableDetails.PipelineId, tableDetails.StepId) != tableDetails.TableId)
				                                    .ForEach(tableDetails => DropForecastingTable(commandExecutor, publishedForecastingTablesRepository, tableDetails, cancellationToken));
			}

			{
				// Two filters pick history tables to drop: the table must lie outside the
				// executor's current history schema, and its pipeline must be gone or no longer
				// use TrackChanges. For example, a table in another schema whose pipeline still
				// uses TrackChanges is kept, and the same table is dropped once the pipeline
				// switches mode. A table in the current history schema is kept even if its
				// pipeline was removed.
				publishedHistoryTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                .Where(kvp => kvp.Value.Schema != commandExecutor.SchemaInfo.HistorySchema)
				                                .Where(kvp =>
				                                       {
					                                       var pipeline = GetPipeline(kvp.Key);
					                                       return pipeline == null || pipeline.MaterializationMode != PipelineMaterializationMode.TrackChanges;
				                                       })
				                                .ForEach(kvp => DropChangeTrackingTables(commandExecutor, publishedHistoryTablesRepository, kvp.Key, kvp.Value, cancellationToken));
			}

			logger.Debug("Cleaning published staging tables");
			try
			{
				// Entries are grouped per pipeline, so the loader's data supplier ids are fetched
				// once per pipeline. Those lookups run in parallel, at most
				// MaxParallelMaterializeSource at a time, and PLINQ throws
				// ArgumentOutOfRangeException if that value is below 1 or above 512.
				publishedStagingTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                .GroupBy(kvp => kvp.Key.PipelineId)
				                                .AsParallel()
				                                .WithDegreeOfParallelism(_processOptions.MaxParallelMaterializeSource)
				                                .SelectMany(g => DataSuppliersNotCreatedByPipeline(g.Key, g, cancellationToken))
				                                .ForEach(kv => DropStagingTables(commandExecutor, publishedStagingTablesRepository, kv.Key, kv.Value, cancellationToken));
				// Incremental staging tables use the same grouping and supplier filter, and bind
				// to the DropIncrementalTables overload keyed by pipeline and data supplier.
				publishedStagingIncrementalTablesRepository.RetrieveAllTableIds(cancellationToken)
				                                           .GroupBy(kvp => kvp.Key.PipelineId)
				                                           .AsParallel()
				                                           .WithDegreeOfParallelism(_processOptions.MaxParallelMaterializeSource)
				                                           .SelectMany(g => DataSuppliersNotCreatedByPipeline(g.Key, g, cancellationToken))
				                                           .ForEach(kv => DropIncrementalTables(commandExecutor, publishedStagingIncrementalTablesRepository, kv.Key, kv.Value, cancellationToken));
			}
			catch (AggregateException)
			{
				// PLINQ wraps exceptions from its workers, including cancellation, in an
				// AggregateException, and PerformAction's filter would record that as an error. If
				// the token was cancelled, this throws OperationCanceledException instead, so
				// cancellation propagates; otherwise the original AggregateException is rethrown
				// unchanged.
				cancellationToken.ThrowIfCancellationRequested();
				throw;
			}


			logger.Debug("Cleaning published rest tables");
			// Rest entries are grouped by table id because several pipeline steps can record the
			// same table, and the whole group is needed to decide whether to keep or drop it.
			publishedRestTablesRepository.RetrieveAllTableIds(cancellationToken)
			                             .GroupBy(entry => entry.TableId)
			                             .ForEach(group =>
			                                      {
				                                      DropRestTableIfUnused(group.Key, group.ToList(), commandExecutor, publishedRestTablesRepository, logger, cancellationToken);
			                                      });
		}

		/// <summary>
		/// Returns the staging entries of one pipeline whose data supplier the pipeline's loader no
		/// longer produces; it may run on parallel worker threads. If the pipeline is not in the
		/// model, every entry is returned, so all its staging tables are dropped. Example: the
		/// loader yields suppliers S1 and S2 and the entries are for S1 and S3, so only the S3
		/// entry is returned.
		/// </summary>
		private IEnumerable<KeyValuePair<PipelineDataSupplierId, IEnumerable<NamedTableId>>> DataSuppliersNotCreatedByPipeline(DomainObjectId pipelineId,
		                                                                                                                      IEnumerable<KeyValuePair<PipelineDataSupplierId, IEnumerable<NamedTableId>>> candidateDataSuppliers,
		                                                                                                                      CancellationToken cancellationToken)
		{
			var pipeline = GetPipeline(pipelineId);
			if (pipeline is null)
			{
				return candidateDataSuppliers;
			}

			// The loader's ids go into a hash set so each candidate check is a lookup rather than
			// a rescan; the filter below is lazy and runs as the caller enumerates it.
			var actualDataSuppliers = _loaderDataSupplierIdsProvider.GetDataSupplierIds(pipeline.Loader, cancellationToken)
			                                                        .ToHashSet();

			return candidateDataSuppliers.Where(gg => !actualDataSuppliers.Contains(gg.Key.DataSupplierId));
		}

		/// <summary>
		/// Drops each table of one pipeline and data supplier, then clears that key's record. The
		/// record is cleared only after every drop returns, so a failed drop leaves it in place for
		/// a later run.
		/// </summary>
		private static void DropStagingTables(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                      IPublishedStagingTablesRepository publishedStagingTablesRepository,
		                                      PipelineDataSupplierId key,
		                                      IEnumerable<NamedTableId> tables,
		                                      CancellationToken cancellationToken)
		{
			tables.ForEach(t => commandExecutor.DropTable(t, cancellationToken));
			publishedStagingTablesRepository.ClearTableIds(key);
		}

		/// <summary>
		/// Same order as the other drop helpers: drop every listed table, then clear the pipeline's
		/// warehouse table record.
		/// </summary>
		private static void DropWarehouseTables(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                        IPipelinePublishedWarehouseTablesRepository pipelinePublishedWarehouseTablesRepository,
		                                        Guid pipelineId,
		                                        IEnumerable<NamedTableId> tables,
		                                        CancellationToken cancellationToken)
		{
			tables.ForEach(t => commandExecutor.DropTable(t, cancellationToken));
			pipelinePublishedWarehouseTablesRepository.ClearWarehouseTableId(pipelineId);
		}

		/// <summary>
		/// Overload for warehouse incremental tables, keyed by pipeline id; the record is cleared
		/// only after all drops return.
		/// </summary>
		private static void DropIncrementalTables(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                          IPublishedWarehouseIncrementalTablesRepository publishedWarehouseIncrementalTablesRepository,
		                                          DomainObjectId pipelineId,
		                                          IEnumerable<NamedTableId> tables,
		                                          CancellationToken cancellationToken)
		{
			tables.ForEach(t => commandExecutor.DropTable(t, cancellationToken));
			publishedWarehouseIncrementalTablesRepository.ClearTableIds(pipelineId);
		}

		/// <summary>
		/// Overload for staging incremental tables, keyed by pipeline and data supplier; the
		/// repository parameter here is the staging incremental one.
		/// </summary>
		private static void DropIncrementalTables(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                          IPublishedStagingIncrementalTablesRepository publishedWarehouseIncrementalTablesRepository,
		                                          PipelineDataSupplierId key,
		                                          IEnumerable<NamedTableId> tables,
		                                          CancellationToken cancellationToken)
		{
			tables.ForEach(t => commandExecutor.DropTable(t, cancellationToken));
			publishedWarehouseIncrementalTablesRepository.ClearTableIds(key);
		}

		/// <summary>
		/// History records hold one table per pipeline, so this drops that single table and then
		/// deletes the pipeline's record.
		/// </summary>
		private static void DropChangeTrackingTables(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                             IPublishedHistoryTablesRepository publishedHistoryTablesRepository,
		                                             DomainObjectId pipelineId,
		                                             NamedTableId table,
		                                             CancellationToken cancellationToken)
		{
			commandExecutor.DropTable(table, cancellationToken);
			publishedHistoryTablesRepository.Delete(pipelineId);
		}

		/// <summary>
		/// If any step in the model still maps to this table id, the table stays, and only entries
		/// whose pipeline or step has left the model are cleared. Otherwise the table and its temp
		/// table, which shares the physical name, are dropped and every entry for the table is
		/// cleared. Example: steps A and B both recorded table T; after B's pipeline is deleted, A
		/// still maps to T, so only B's entry is removed.
		/// </summary>
		private void DropRestTableIfUnused(RestResultTableId tableId,
		                                   IReadOnlyList<PublishedRestTable> publishedEntries,
		                                   Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                   IPublishedRestTablesRepository pipelinePublishedWarehouseTablesRepository,
		                                   ILogger logger,
		                                   CancellationToken cancellationToken)
		{
			// The first call builds the used-table set from the whole model; later groups reuse
			// it.
			if (_allUsedRestTables.Value.Contains(tableId))
			{
				publishedEntries
					.Where(table => StepIsNotInModel(table.PipelineId, table.StepId))
					.ForEach(entry => pipelinePublishedWarehouseTablesRepository.ClearRestTableId(entry.PipelineId, entry.StepId));
				return;
			}

			logger.Information("Dropping unused rest table {RestTableId} ", tableId.PhysicalName);
			commandExecutor.DropTable(tableId, cancellationToken);
			var tempTableId = new RestResultTempTableId(tableId.PhysicalName);
			commandExecutor.DropTable(tempTableId, cancellationToken);
			publishedEntries.ForEach(entry => pipelinePublishedWarehouseTablesRepository.ClearRestTableId(entry.PipelineId, entry.StepId));
		}

		/// <summary>
		/// The temp table id is built from the result table's physical name, so both tables are
		/// dropped before the record for the pipeline and step is cleared.
		/// </summary>
		private static void DropForecastingTable(Core.Warehouse.IWarehouseCommandExecutor commandExecutor,
		                                         IPublishedForecastingTablesRepository publishedForecastingTablesRepository,
		                                         PublishedForecastingTable tableDetails,
		                                         CancellationToken cancellationToken)
		{
			// Remove unused forecasting tables
			commandExecutor.DropTable(tableDetails.TableId, cancellationToken);
			var tempTableId = new ForecastingResultTempTableId(tableDetails.TableId.PhysicalName);
			commandExecutor.DropTable(tempTableId, cancellationToken);

			// Clear the published forecasting table entry
			publishedForecastingTablesRepository.ClearForecastingTableId(tableDetails.PipelineId, tableDetails.StepId);
		}

		/// <summary>
		/// True when the pipeline is gone or has no step with this id.
		/// </summary>
		private bool StepIsNotInModel(Guid pipelineId,
		                              Guid stepId)
		{
			return GetStep(pipelineId, stepId) is null;
		}

		/// <summary>
		/// Returns null for a missing pipeline or step; if step ids repeat within a pipeline, the
		/// first match wins.
		/// </summary>
		private IStep GetStep(Guid pipelineId,
		                      Guid stepId)
		{
			var pipeline = GetPipeline(pipelineId);
			if (pipeline == null)
			{
				return null;
			}

			return pipeline.Steps.FirstOrDefault(step => step.Id == stepId);
		}

		private bool PipelineIsNotInModel(Guid pipelineId)
		{
			return GetPipeline(pipelineId) == null;
		}

		/// <summary>
		/// Reads the lazily built map; callers treat a null result as the pipeline having left the
		/// model.
		/// </summary>
		private IPipeline GetPipeline(Guid pipelineId)
		{
			return _pipelineLookup.Value.Get(pipelineId);
		}

		/// <summary>
		/// Keys pipelines by the Guid inside their Id; ToDictionary throws ArgumentException if two
		/// pipelines share an id, which would surface on the first GetPipeline call.
		/// </summary>
		private static IDictionary<Guid, IPipeline> BuildPipelineLookup(IReadOnlyModel model)
		{
			return model.AllPipelines.ToDictionary(p => p.Id.Value);
		}

		/// <summary>
		/// Maps every step of every pipeline through GetRestTable, drops the null results it gives
		/// for other steps, and collects the remaining ids into a set.
		/// </summary>
		private static HashSet<RestResultTableId> BuildAllUsedRestTables(IReadOnlyModel model, Relational.IProcessTableIdGenerator tableIdProvider)
		{
			return model.AllPipelines
			            .SelectMany(pipeline => pipeline.Steps.Select(step => GetRestTable(step, tableIdProvider)))
			            .NotNull()
			            .ToHashSet();
		}

		/// <summary>
		/// Only the final handler produces an id, taken from the forecasting settings' ResultTable.
		/// The first handler returns null and every other slot is passed as null, and a missing
		/// pipeline or step also gives null.
		/// </summary>
		private ForecastingResultTableId GetForecastTableUsedByStep(DomainObjectId pipelineId, Guid step)
		{
			var foundStep = GetStep(pipelineId, step);
			if (foundStep == null)
			{
				return null;
			}

			return foundStep.MatchSpecific<ForecastingResultTableId>(_ => null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         null,
			                                                         forecasting => new ForecastingResultTableId(forecasting.ForecastingSettings.ResultTable));
		}


		/// <summary>
		/// The second-to-last handler builds the id through the table id generator from the step's
		/// RestSettings; the first handler returns null and the remaining slots are passed as null.
		/// </summary>
		private static RestResultTableId GetRestTable(IStep step, Relational.IProcessTableIdGenerator tableIdProvider)
		{
			return step.MatchSpecific<RestResultTableId>(_ => null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             null,
			                                             rest => tableIdProvider.CreateRestResultTableId(rest.RestSettings),
			                                             null);
		}
	}
}
