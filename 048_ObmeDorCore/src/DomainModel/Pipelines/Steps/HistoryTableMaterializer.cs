/*
 * Brings a history step's warehouse table up to date. It derives the table id, the target schema
 * and the source query for the step, and runs a history merge through the executor, passing in the
 * process timestamp. It then back-fills any newly tracked columns and records the schema it just
 * used. That record is what lets the next run detect added columns, so the save has to come after
 * the merge and the back-fill.
 */
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class HistoryTableMaterializer : IHistoryTableMaterializer
{
	private readonly IHistoryTableSchemaGenerator historyTableSchemaGenerator;
	private readonly IProcessTableIdGenerator tableIdGenerator;
	private readonly IPublishedHistoryTableSchemaRepositoryFactory historyTableSchemaRepositoryFactory;
	private readonly IHasProcessTimestamp processTimestamp;


	public HistoryTableMaterializer(IHistoryTableSchemaGenerator historyTableSchemaGenerator,
									IProcessTableIdGenerator tableIdGenerator,
									IPublishedHistoryTableSchemaRepositoryFactory historyTableSchemaRepositoryFactory,
									IHasProcessTimestamp processTimestamp)
	{
		this.historyTableSchemaGenerator = historyTableSchemaGenerator;
		this.tableIdGenerator = tableIdGenerator;
		this.historyTableSchemaRepositoryFactory = historyTableSchemaRepositoryFactory;
		this.processTimestamp = processTimestamp;
	}


	public void Materialize(IPipeline pipeline,
							IHistoryStep step,
							IWarehouseCommandExecutor executor,
							ILogger logger,
							CancellationToken cancellationToken)
	{

		HistoryTableId historyTableId = tableIdGenerator.CreateHistoryTableId(step);
		HistoryTableSchema schema = historyTableSchemaGenerator.GenerateSchema(pipeline, step);
		QSelect sourceQuery = historyTableSchemaGenerator.GenerateSourceQuery(pipeline, step);

		bool shouldBackdate = false;
		// Backdated updates are used only when the switch is enabled and the step uses
		// compensating reporting; SCD and snapshotting settings always take the regular merge.
		if (ModellerCoreSwitch.ChrisMagicArchive.Enabled)
		{
			shouldBackdate = step.ReportingSettings.Match(
				scd => false,
				compensatingSettings => true,
				snapshottingSettings => false
			);
		}

		if (shouldBackdate)
		{
			long rowsModified = executor.MaterializeHistoryUpdates(historyTableId, schema, sourceQuery, 
				processTimestamp.Get(), logger, cancellationToken);
			logger.Debug("History table: Rows added/updated: {RowsMerged}", rowsModified);
		}
		else
		{
			long rowsModified = executor.MaterializeHistory(historyTableId, schema, sourceQuery,
				processTimestamp.Get(), logger, cancellationToken);
			logger.Debug("History table: Rows added/updated: {RowsMerged}", rowsModified);
		}


		IPublishedHistoryTableSchemaRepository repository = historyTableSchemaRepositoryFactory.Create(executor);
		HistoryTableSchema? lastMaterializedSchema = repository.GetLastMaterializedSchema(historyTableId, cancellationToken);

		// When no schema has been recorded yet, for example on the first run, the back-fill is
		// skipped.
		if (lastMaterializedSchema != null)
		{
			// Columns are matched by name only, so a column that keeps its name but changes
			// otherwise is not treated as new. For example, tracked A,B last time and A,B,C now
			// gives [C].
			WarehouseTableColumn[] newColumns = schema.TrackedColumns
				.Except(lastMaterializedSchema.TrackedColumns,
						new LambdaComparer<WarehouseTableColumn>((x, y) => x.Name == y.Name))
				.ToArray();
			// The back-fill call is made only when at least one new column exists; otherwise 0 is
			// logged.
			long rowsBackfilled = newColumns.Any() 
				? executor.BackfillHistory(historyTableId, schema, newColumns, logger, cancellationToken) 
				: 0L;
			logger.Debug("History table: Rows back-filled: {RowsMerged}", rowsBackfilled);
		}

		// The schema is saved even when nothing was back-filled, so the next run compares against
		// this one.
		repository.SetLastMaterializedSchema(historyTableId, schema);
	}
}
