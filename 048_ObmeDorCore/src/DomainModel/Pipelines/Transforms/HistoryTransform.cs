/*
 * Builds the SQL select that inner-joins a pipeline's input rows to its history table on the key
 * columns. Full and incremental entry points both funnel into one private GenerateQuery, differing
 * only in the select source and an incremental flag. Output columns come in a fixed order:
 * "Latest" non-key columns read from the input, then keys, revision columns, computed is-current
 * and duration, and tracked non-key columns read from the history table. Which columns land in
 * each group comes from the settings' ColumnTrackingTypes split by pipeline.IsKey. The schema side
 * is delegated to HistorySchemaTransform built from the same settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms
{
	public class HistoryTransform : ITransform, ISchemaTransform
	{
		private HistorySettings _settings;
		private DomainModel.Pipelines.Steps.IHistoryStepProvider _historyStepProvider;
		private GarmeFen.Licensing.ILicensedFeaturesProvider _licensedFeaturesProvider;

		public HistoryTransform(HistorySettings settings, DomainModel.Pipelines.Steps.IHistoryStepProvider historyStepProvider, GarmeFen.Licensing.ILicensedFeaturesProvider licensedFeaturesProvider)
		{
			_settings = settings;
			_historyStepProvider = historyStepProvider;
			_licensedFeaturesProvider = licensedFeaturesProvider;
		}

		#region ITransform Members

		public IQuerySql GenerateQuery(ITableId sourceTable, IPipeline pipeline, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, Relational.ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
		{
			// Full loads wrap the source table id in a QTable with no alias; the incremental flag
			// is false, so no lookup timestamp column is carried through.
			return GenerateQuery(new QTable(sourceTable, null), pipeline, inputSchema, pipelineTableIdGenerator, false);
		}

		public IQuerySql GenerateIncrementalQuery(ISelectSource sourceQuery, IPipeline pipeline, Steps.IStep step, IPipelineParametersProvider pipelineParametersProvider, IPipelineTableSchema inputSchema, ActualLoadType actualLoadType, Relational.ITableIdGenerator pipelineTableIdGenerator, INamedTableIdResolver namedTableIdResolver)
		{
			return GenerateQuery(sourceQuery, pipeline, inputSchema, pipelineTableIdGenerator, true);
		}

		private IQuerySql GenerateQuery(ISelectSource selectSource, IPipeline pipeline, IPipelineTableSchema inputSchema, Relational.ITableIdGenerator tableIdGenerator, Boolean incrementalQuery)
		{
			// The table id comes from the generator, while the step's HistoryTableId physical name
			// only feeds the alias.
			var historyStep = _historyStepProvider.GetHistoryStep(pipeline);
			var historyTable = new QTable(tableIdGenerator.CreateHistoryTableId(pipeline, historyStep), null)
			{
				ExplicitAlias = historyStep.HistoryTableId.PhysicalName + " 6eee909db4424a9aa2887692563179b9"
			};

			// The history table is the select's base, and the input is inner-joined to it, so only
			// input rows with a matching history row appear.
			var select = new QSelect(historyTable);
			select.AddColumns(GetInputTableColumns(pipeline, inputSchema, selectSource));
			select.AddColumns(GetHistoryTableColumns(pipeline, inputSchema, historyTable));

			var joinTo = new QJoin(selectSource, QJoinType.Inner);
			// Adds one equality constraint per key column, comparing the input column under its
			// schema name with the history column under its mapped name.
			GetKeyColumnSettings(pipeline).ForEach(c =>
			{
				var inputColumn = new QColumn(inputSchema[c.OutputColumnId].Name.Database) { Table = selectSource };
				var historyColumn = CreateHistoryTableQColumn(c, inputSchema, historyTable);
				joinTo.AddConstraint(new QTwoExpressionConstraint(inputColumn, ConstraintOperator.Equal, historyColumn));
			});
			select.AddJoinStatement(joinTo);

			// Both conditions must hold: when the advanced steps feature is unlicensed and the
			// switch is on, only rows whose revision end is null are kept.
			if (!_licensedFeaturesProvider.IsLicensed("Feature.AdvancedPipelineSteps") && ModellerCoreSwitch.EnforceHistoryStepLicensing.Enabled)
			{
				select.AddConstraint(new QNullConstraint(new QColumn(_settings.RevisionEndColumnSettings.Name.Database) { Table = historyTable }, NullConstraintOperator.Null));
			}

			if (incrementalQuery)
			{
				// In incremental mode, a query source's lookup timestamp column is passed through,
				// unless the input schema already has one; FirstOrNone plus Do add nothing when
				// the source lacks it.
				if (selectSource is IQuerySql sourceQuery && inputSchema.GetColumnByName(new DatabaseName("Pelvazo_LookupTimestamp")) == null)
				{
					sourceQuery.Columns.FirstOrNone(c => c.ColumnName == "Pelvazo_LookupTimestamp")
						.Do(c => select.AddColumn(new QColumn(c.ColumnName) { Table = selectSource }));
				}
			}

			return select;
		}

		public Boolean SupportsIncrementalQuery { get { return true; } }

		private IEnumerable<QColumnBase> GetHistoryTableColumns(IPipeline pipeline, IPipelineTableSchema inputSchema, ISelectSource historyTable)
		{
			var revision = new QColumn(_settings.RevisionColumnSettings.Name.Database) { Table = historyTable };
			var revisionStart = new QColumn(_settings.RevisionStartColumnSettings.Name.Database) { Table = historyTable };
			// A null revision end drives the is-current CASE below to true; any non-null end gives
			// false.
			var revisionEnd = new QColumn(_settings.RevisionEndColumnSettings.Name.Database) { Table = historyTable };

			// create is_current column
			var isCurrent = new QExpressionColumn(new QCase(
				new[] { new QCaseWhenThenStatement(new QNullConstraint(revisionEnd, NullConstraintOperator.Null), new QLiteral(_settings.IsCurrentColumnSettings.DataType.ToSqlDataType(), true)) },
				new QLiteral(_settings.IsCurrentColumnSettings.DataType.ToSqlDataType(), false)),
				_settings.IsCurrentColumnSettings.Name.Database)
			{ DataType = _settings.IsCurrentColumnSettings.DataType.ToSqlDataType(), ExplicitCast = true };

			// create duration column
			var duration = new QExpressionColumn(
				new QDateDiff(revisionStart, revisionEnd, DateDifferenceUnits.Day), _settings.DurationColumnSettings.Name.Database)
			{ DataType = _settings.DurationColumnSettings.DataType.ToSqlDataType(), ExplicitCast = true };

			// Order is fixed: keys, revision, start, end, is-current, duration, then tracked
			// columns.
			var columns = new List<QColumnBase>();
			columns.AddRange(GetKeyColumnSettings(pipeline).Select(s => CreateHistoryTableQColumn(s, inputSchema, historyTable)));
			columns.Add(revision);
			columns.Add(revisionStart);
			columns.Add(revisionEnd);
			columns.Add(isCurrent);
			columns.Add(duration);
			// Keys are excluded from the tracked set, so a key marked Tracked is not selected
			// twice.
			columns.AddRange(GetTrackedColumnSettings(pipeline).Select(t => CreateHistoryTableQColumn(t, inputSchema, historyTable)));

			return columns;
		}

		private IEnumerable<HistoryColumnSettings> GetKeyColumnSettings(IPipeline pipeline)
		{
			// Key columns are picked regardless of their tracking type.
			return _settings.ColumnTrackingTypes.Where(t => pipeline.IsKey(t.OutputColumnId));
		}

		private IEnumerable<HistoryColumnSettings> GetTrackedColumnSettings(IPipeline pipeline)
		{
			return _settings.ColumnTrackingTypes.Where(t => t.ColumnTrackingType == ColumnTrackingType.Tracked).Where(t => !pipeline.IsKey(t.OutputColumnId));
		}

		private static QColumn CreateQColumnWithOverrides(
			HistoryColumnSettings settings,
			IPipelineTableSchema inputSchema,
			ISelectSource inputTable)
		{
			var originalColumn = inputSchema[settings.OutputColumnId];
			// The mapped column carries any rename or type change from the column update options.
			var mappedColumn = originalColumn.CloneAndUpdate(settings.ColumnUpdateOptions);

			// Reads the input column under its original name and aliases it to the mapped name.
			var baseColumn = new QColumn(originalColumn.Name.Database, mappedColumn.Name.Database) { Table = inputTable };

			// A cast is added only when the type changed and the change isn't a safe implicit
			// cast. Example: int mapped to a wider type skips the cast only if LessSqlCasting is
			// on and CanImplicitCastSafelyTo returns true.
			if (originalColumn.DataType != mappedColumn.DataType && !IsSafeImplicitCast(originalColumn, mappedColumn))
			{
				// The with expression yields a copy, so baseColumn itself keeps no cast settings.
				QColumn overriddenColumn = baseColumn with {};
				overriddenColumn.DataType = mappedColumn.DataType.ToSqlDataType();
				overriddenColumn.ExplicitCast = true;
				return overriddenColumn;
			}

			return baseColumn;
		}

		private static QColumn CreateHistoryTableQColumn(HistoryColumnSettings settings, IPipelineTableSchema inputSchema, ISelectSource historyTable)
		{
			// History columns are addressed by their mapped name, and no cast is applied here.
			var column = inputSchema[settings.OutputColumnId].CloneAndUpdate(settings.ColumnUpdateOptions);
			return new QColumn(column.Name.Database) { Table = historyTable };
		}

		private IEnumerable<HistoryColumnSettings> GetNonTrackedColumnSettings(IPipeline pipeline)
		{
			// Non-key "Latest" columns are read from the current input row rather than from the
			// history table.
			return _settings.ColumnTrackingTypes.Where(t => t.ColumnTrackingType == ColumnTrackingType.Latest).Where(t => !pipeline.IsKey(t.OutputColumnId));
		}

		private IEnumerable<QColumn> GetInputTableColumns(IPipeline pipeline, IPipelineTableSchema inputSchema, ISelectSource inputTable)
		{
			return GetNonTrackedColumnSettings(pipeline).Select(c => CreateQColumnWithOverrides(c, inputSchema, inputTable));
		}

		public IPipelineTableSchema GetSchema(IPipelineTableSchema inputSchema)
		{
			return new HistorySchemaTransform(_settings).GetSchema(inputSchema);
		}

		private static Boolean IsSafeImplicitCast(IColumn column, IColumn mappedColumn)
		{
			// Returns false whenever the LessSqlCasting switch is off, which forces an explicit
			// cast on every type change.
			return ModellerCoreSwitch.LessSqlCasting.Enabled &&
				   column.DataType.CanImplicitCastSafelyTo(mappedColumn.DataType);
		}
		#endregion

		/// <summary>
		/// Declares no references to other pipelines.
		/// </summary>
		public IEnumerable<IPipelineReference> PipelineReferences => [];

		public String ViewNameSuffix => "History";
	}
}
