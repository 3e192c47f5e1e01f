/*
 * Compacts a pipeline's history table so that each key keeps one row per day or per month, then
 * recomputes the revision end dates. The job finds the history step and checks that the table
 * exists. It then runs a CTE-based DELETE from CompactHistory, followed by a CTE-based UPDATE from
 * UpdateEndDates, which must come second so that end dates close the gaps left by removed rows. A
 * WarehouseException is logged and stored instead of thrown. The factory holds the shared services
 * and creates one job per period, pipeline and executor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.Core.Jobs;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
	/// <summary>
	/// Not registered automatically; instances come from CompactHistoryTableJobFactory below, which
	/// supplies the period, pipeline and executor for each run.
	/// </summary>
	[NoAutomaticRegistration]
	class CompactHistoryTableJob : DomainModel.Processing.Jobs.Job, ICompactHistoryTableJob
	{
		private readonly CompactHistoryPeriod period;
		private readonly IPipeline pipeline;
		private readonly IWarehouseCommandExecutor commandExecutor;
		private readonly IProcessTableIdGenerator tableIdGenerator;
		private readonly IHistoryStepProvider historyStepProvider;

		public CompactHistoryTableJob(CompactHistoryPeriod period, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, IProcessTableIdGenerator tableIdGenerator, IHistoryStepProvider historyStepProvider)
		{
			this.period = period;
			this.pipeline = pipeline;
			this.commandExecutor = commandExecutor;
			this.tableIdGenerator = tableIdGenerator;
			this.historyStepProvider = historyStepProvider;
		}

		/// <summary>
		/// Does nothing when the pipeline has no history step or the table is absent. Otherwise it
		/// deletes, then updates, logging each row count with pipeline, step and period context.
		/// </summary>
		protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
		{
			var historyStep = historyStepProvider.GetHistoryStep(pipeline);
			if (historyStep == null)
				return;

			try
			{
				var historyTableId = tableIdGenerator.CreateHistoryTableId(historyStep);
				if (commandExecutor.TableExists(historyTableId, cancellationToken))
				{
					var deleted = CompactHistory(historyTableId, historyStep);
					logger.ForContext("Pipeline", pipeline.Name.Display)
					    .ForContext("Step", historyStep.Name)
					    .ForContext("Period", Period)
					    .Information("Deleted {Count} rows from history table {HistoryTableName} during compaction", deleted, historyTableId.PhysicalName);

					// Runs after the delete so that each surviving row's end date is taken from
					// the next surviving row's start.
					var updated = UpdateEndDates(historyTableId, historyStep);
					logger.ForContext("Pipeline", pipeline.Name.Display)
					    .ForContext("Step", historyStep.Name)
					    .ForContext("Period", Period)
					    .Information("Updated {Count} rows from history table {HistoryTableName} during compaction", updated, historyTableId.PhysicalName);
				}
			}
			catch (WarehouseException e)
			{
				// IsInError then reports true and the Fail error behaviour applies, so the failure
				// surfaces through the job rather than as an exception.
				logger.Warning(e, "Failed to compact history table {PipelineId} {StepId}", pipeline.Id, historyStep.Id);
				WarehouseException = e;
			}
		}

		/// <summary>
		/// Builds WITH NumberedRows AS (key, revision, revision end and start columns plus
		/// ROW_NUMBER) DELETE History INNER JOIN NumberedRows WHERE RowNum &gt; 1, and returns the
		/// affected count. For Month, revisions 1 and 2 of one key starting on the 3rd and 10th
		/// share a partition; ascending order numbers revision 2 as 2 and deletes it, while
		/// descending order deletes revision 1.
		/// </summary>
		private long CompactHistory(HistoryTableId historyTableId, IHistoryStep historyStep)
		{
			var historyTable = new QTable(historyTableId, "History");
			var revStartCol = new QColumn(historyStep.HistorySettings.RevisionStartColumnSettings.Name.Database!) { Table = historyTable };
			var keyCols = GetInputKeyColumns(historyStep.HistorySettings, historyStep.InputSchema).ToArray();

			var selectColumns = new List<QColumnBase>();
			selectColumns.AddRange(keyCols.Select(k => new QColumn(k.Name.Database!) { Table = historyTable }));
			// The partition includes this formatted start (Short for Day, ShortMonth for any other
			// period), so a key's rows form one group per day or per month.
			selectColumns.Add(new QExpressionColumn(new QDateFormat(revStartCol, Period == CompactHistoryPeriod.Day ? DateFormat.Short : DateFormat.ShortMonth), "part"));
			IReadOnlyList<QColumnBase> partitionBy = selectColumns;

			var orderCol = revStartCol with { Table = historyTable };
			// With the switch on, ascending order keeps the earliest row of each group; otherwise
			// descending order keeps the latest.
			var rowNumber = new QRowNumber(partitionBy, [new QOrderBy(orderCol, ModellerCoreSwitch.CompactionRetainsFirstRecord.Enabled ? ColumnSortOrder.ASC : ColumnSortOrder.DESC)]);
			var cteCondition = new QTwoExpressionConstraint(new QColumn("RowNum") { Table = new QCteIdentifier("NumberedRows", null) }, ConstraintOperator.GreaterThan, new QLiteral(new SqlIntegerDataType(), 1));
			// With the switch on, rows whose revision end is null are never deleted; with it off
			// this is null and NotNull removes it from the conditions.
			var endNullable = ModellerCoreSwitch.CompactionRetainsFirstRecord.Enabled ? new QNullConstraint(new QColumn(historyStep.HistorySettings.RevisionEndColumnSettings.Name.Database!) { Table = historyTable }, NullConstraintOperator.IsNotNull) : null;
			var conditions = new List<IConstraint>()
			{
				cteCondition,
				endNullable!,
			};
			var deleteStatement = new QDelete(historyTable, conditions.NotNull().ToArray());

			var innerSelectColumns = keyCols.Select(k => new QColumn(k.Name.Database!) { Table = historyTable })
				.Append(new QColumn(historyStep.HistorySettings.RevisionColumnSettings.Name.Database!) { Table = historyTable })
				.Append(new QColumn(historyStep.HistorySettings.RevisionEndColumnSettings.Name.Database!) { Table = historyTable })
				.ToArray();
			var selectInner = new QSelect(historyTable, [.. innerSelectColumns, revStartCol, new QExpressionColumn(rowNumber, "RowNum")]);
			deleteStatement.AddWithStatement("NumberedRows", selectInner);

			// The join compares the key, revision and revision end columns between History and the
			// numbered rows.
			var join = new QJoin(new QCteIdentifier("NumberedRows", null), QJoinType.INNER);
			innerSelectColumns.ForEach(col => join.AddConstraint(new QTwoExpressionConstraint(col, ConstraintOperator.EqualTo, col with { Table = new QCteIdentifier("NumberedRows", null) })));
			deleteStatement.AddJoinStatement(join);

			return commandExecutor.ExecuteNonQuery(deleteStatement, default);
		}

		/// <summary>
		/// Builds WITH LeadDate AS (LEAD of revision start per key, ordered by revision) UPDATE
		/// History SET revision end = NextStart WHERE NextStart IS NOT NULL. In the example above,
		/// revision 1 then ends where the next remaining revision starts; each key's last revision
		/// has no next start and keeps its end.
		/// </summary>
		private long UpdateEndDates(HistoryTableId historyTableId, IHistoryStep historyStep)
		{
			var historyTable = new QTable(historyTableId, "History");
			var revStartCol = new QColumn(historyStep.HistorySettings.RevisionStartColumnSettings.Name.Database!) { Table = historyTable };
			var revEndCol = new QColumn(historyStep.HistorySettings.RevisionEndColumnSettings.Name.Database!) { Table = historyTable };
			var revCol = new QColumn(historyStep.HistorySettings.RevisionColumnSettings.Name.Database!) { Table = historyTable };
			var keyCols = GetInputKeyColumns(historyStep.HistorySettings, historyStep.InputSchema).Select(k => new QColumn(k.Name.Database!) { Table = historyTable }).ToArray();

			var partitionByCols = keyCols.Append(revCol).ToArray();
			// LEAD partitions by key columns only, not by revision, so it looks across all
			// revisions of one key.
			var lead = new QLead(revStartCol, keyCols, [new QOrderBy(revCol, ColumnSortOrder.ASC)]);

			var selectStatement = new QSelect(historyTable, [.. partitionByCols, revStartCol, new QExpressionColumn(lead, "NextStart")])
			{
				ExplicitAlias = "LeadDate",
			};

			var join = new QJoin(new QCteIdentifier("LeadDate", null), QJoinType.LEFT);
			partitionByCols.ForEach(col => join.AddConstraint(new QTwoExpressionConstraint(col, ConstraintOperator.EqualTo, col with { Table = new QCteIdentifier("LeadDate", null) })));

			var updateStatement = QUpdate.Create(historyTable, [(revEndCol, new QColumn("NextStart") { Table = new QCteIdentifier("LeadDate", null) })], [new QNullConstraint(new QColumn("NextStart") { Table = new QCteIdentifier("LeadDate", null) }, NullConstraintOperator.IsNotNull)])
				.WithCte("LeadDate", selectStatement)
				.WithJoin(join);

			return commandExecutor.ExecuteNonQuery(updateStatement, default);
		}

		/// <summary>
		/// Returns the tracked columns whose output column is a pipeline key, taken from the input
		/// schema and cloned with each entry's update options. The sequence is lazy, so callers
		/// materialise it with ToArray.
		/// </summary>
		private IEnumerable<IColumn> GetInputKeyColumns(ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.HistorySettings settings, IPipelineTableSchema inputSchema)
		{
			return settings.ColumnTrackingTypes
				.Where(t => pipeline.IsKey(t.OutputColumnId))
				.Select(k => inputSchema[k.OutputColumnId].CloneAndUpdate(k.ColumnUpdateOptions));
		}

		public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;
		public WarehouseException? WarehouseException { get; private set; }
		protected override bool IsInError => WarehouseException is not null;
		public CompactHistoryPeriod Period => period;
	}

	/// <summary>
	/// Single instance, so every job it creates shares one tableIdGenerator and one
	/// historyStepProvider.
	/// </summary>
	[SingleInstance(As = new[] { typeof(ICompactHistoryTableJobFactory) })]
	class CompactHistoryTableJobFactory : ICompactHistoryTableJobFactory
	{
		private readonly IProcessTableIdGenerator tableIdGenerator;
		private readonly IHistoryStepProvider historyStepProvider;

		public CompactHistoryTableJobFactory(IProcessTableIdGenerator tableIdGenerator, IHistoryStepProvider historyStepProvider)
		{
			this.tableIdGenerator = tableIdGenerator;
			this.historyStepProvider = historyStepProvider;
		}

		public ICompactHistoryTableJob Create(CompactHistoryPeriod period, IPipeline pipeline, IWarehouseCommandExecutor commandExecutor)
		{
			return new CompactHistoryTableJob(period, pipeline, commandExecutor, tableIdGenerator, historyStepProvider);
		}
	}
}
