using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

using Pelvazo.Collections;
using Pelvazo.Logging;

using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
	/// <summary>
	/// Generates a SQL view that combines tracked data with compensating rows.
	///
	/// The view contains:
	/// - All rows from the change tracking source
	/// - Compensating rows (negated measure values) for rows whose
	///   Pelvazo_RevisionEnd is not NULL
	/// </summary>
	[InstancePerDependency]
	public class ChangeTrackingCompensatingView
	{
		private ICompositeKeysProvider _compositeKeysProvider;

		public static readonly SqlIntegerDataType CompensatingDataType = new SqlIntegerDataType();
		public const string CompensatingColumnName = "Pelvazo_Compensating";

		public ChangeTrackingCompensatingView(ICompositeKeysProvider compositeKeysProvider)
		{
			_compositeKeysProvider = compositeKeysProvider;
		}

		/// <summary>
		/// Generates the SQL query that creates the change tracking view with compensating rows.
		/// </summary>
		public static IQuerySql GenerateQuery(
			ITableId sourceTable,
			ChangeTrackingColumns changeTrackingTable,
			IReadOnlyList<CompositeKey> compositeKeys)
		{
			// First select: tracked rows with Pelvazo_Compensating = 1
			var qTableForScope = new QTable(sourceTable);
			var queryTracked = new QSelect(qTableForScope);
			// Keys and tracked columns may overlap; DistinctBy on Id keeps a shared column once,
			// at its first place in the key list.
			queryTracked.AddColumns(changeTrackingTable.Keys
				.Concat(changeTrackingTable.Tracked)
				.DistinctBy(c => c.Id)
				.Select(c => CreateRegularColumn(c, qTableForScope)));

			queryTracked.AddColumns(changeTrackingTable.Compensating
				.Select(c => CreateCompensatedColumn(c, qTableForScope, false)));

			queryTracked.AddColumns(
				new QColumn("Pelvazo_RevisionId") { Table = qTableForScope },
				new QColumn("Pelvazo_RevisionStart") { Table = qTableForScope },
				new QColumn("Pelvazo_RevisionEnd") { Table = qTableForScope },
				CreateCompensatingColumnWithValue(1));

			queryTracked.AddColumns(compositeKeys
				.Select(k => CreateCompositeKeyColumn(k, qTableForScope)));

			// Second select:
			// compensating rows (negated old values) starting at Pelvazo_RevisionEnd, Pelvazo_Compensating = -1

			var compensatingTable = new QTable(sourceTable);
			var queryCompensating = new QSelect(compensatingTable);
			queryCompensating.AddColumns(changeTrackingTable.Keys
				.Concat(changeTrackingTable.Tracked)
				.DistinctBy(c => c.Id)
				.Select(c => CreateRegularColumn(c, compensatingTable)));

			queryCompensating.AddColumns(changeTrackingTable.Compensating
				.Select(c => CreateCompensatedColumn(c, compensatingTable, true)));

			// Column order here must match the tracked select, because UNION ALL pairs columns by
			// position, not by alias.
			queryCompensating.AddColumns(
				new QColumn("Pelvazo_RevisionId") { Table = compensatingTable },
				new QColumn("Pelvazo_RevisionEnd") { Alias = "Pelvazo_RevisionStart", Table = compensatingTable },
				new QColumn("Pelvazo_RevisionEnd") { Table = compensatingTable },
				CreateCompensatingColumnWithValue(-1));

			queryCompensating.AddColumns(compositeKeys
				.Select(k => CreateCompositeKeyColumn(k, compensatingTable)));

			// Only rows whose RevisionEnd is not NULL get a compensating copy; open revisions appear
			// once, from the tracked select.
			queryCompensating.AddConstraint(
				new QNullConstraint(new QColumn("Pelvazo_RevisionEnd"), NullConstraintOperator.IsNotNull));

			// UNION ALL keeps duplicates; a plain UNION could merge a tracked row with an
			// identical-looking row and lose values to be netted.
			var union = new QUnion(UnionType.UnionAll);
			union.AddUnion(queryTracked);
			union.AddUnion(queryCompensating);

			return union;
		}

		/// <summary>
		/// Creates the final WarehouseTableSchema for the compensating view.
		/// </summary>
		public IReadOnlyList<WarehouseTableColumn> GetFinalSchema(
			IPipeline pipeline,
			IPipelineTableSchema pipelineSchema)
		{
			// Get the warehouse key columns (used as keys in the change tracking table)
			var keyColumns = pipeline.WarehouseKeyColumns(pipelineSchema);

			var changeTrackingTable = new ChangeTrackingColumns(
				keyColumns,
				ChangeTracking.GetTrackedColumns(pipelineSchema),
				ChangeTracking.GetCompensatingColumns(pipeline, pipelineSchema));

			// The flag passed here differs from nothing visible in GenerateQuery; callers must
			// hand GenerateQuery the same composite keys so both column lists agree.
			var compositeKeys = _compositeKeysProvider.GetCompositeKeys(pipeline, pipelineSchema, true);

			// Regular data columns: key + tracked columns, deduplicated by ID
			var regularColumns = changeTrackingTable.Keys
				.Concat(changeTrackingTable.Tracked)
				.DistinctBy(c => c.Id)
				.Select(c => CreateTrackedWarehouseColumn(c, changeTrackingTable.Keys))
				.ToList();

			// Compensated measure columns: Pelvazo_Measure:{name}
			var compensated = changeTrackingTable.Compensating
				.Select(c => CreateCompensatedWarehouseColumn(c));

			// This sequence follows the order used in GenerateQuery (regular, measure, revision,
			// compensating, composite keys), so the schema lines up with the view's columns.
			var allDataColumns = regularColumns.Concat(compensated);

			// System columns
			var revisionIdColumn = new WarehouseTableColumn(
				"Pelvazo_RevisionId", ChangeTracking.RevisionIdDataType)
				{
					IsKey = true,
					IsNullable = false,
				};
			// The revision id becomes the key after the data keys; with two key columns at
			// ordinals 0 and 1 it gets ordinal 2. Max throws if there are no regular columns at
			// all.
			revisionIdColumn = revisionIdColumn with { KeyOrdinal = regularColumns.Max(c => c.KeyOrdinal) + 1 };

			return allDataColumns
				.Append(revisionIdColumn)
				.Append(new WarehouseTableColumn("Pelvazo_RevisionStart", ChangeTracking.RevisionDateDataType))
				.Append(new WarehouseTableColumn("Pelvazo_RevisionEnd", ChangeTracking.RevisionDateDataType))
				.Append(new WarehouseTableColumn(CompensatingColumnName, CompensatingDataType))
				.Concat(compositeKeys.Select(k => new WarehouseTableColumn(
					k.ColumnName, CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType())))
				.ToList();
		}

		// --- Column creation helpers ---

		private static QColumn CreateRegularColumn(IColumn column, QTable table)
		{
			return new QColumn(column.Name.Database) { Table = table };
		}

		private static QColumnBase CreateCompensatedColumn(IColumn column, QTable table, bool negate)
		{
			// Compensating rows carry the negated measure, so summing a tracked row with its
			// compensating row nets it to zero.
			if (negate)
				return new QExpressionColumn(
					new QNegate(new QColumn(column.Name.Database) { Table = table }),
					MeasureName(column));

			return new QColumn(column.Name.Database, MeasureName(column)) { Table = table };
		}

		/// <summary>
		/// The literal is cast explicitly so both union branches report the same integer type for
		/// this column.
		/// </summary>
		private static QExpressionColumn CreateCompensatingColumnWithValue(int value) => new QExpressionColumn(new QLiteral(CompensatingDataType, value), CompensatingColumnName)
		{
			DataType = CompensatingDataType,
			ExplicitCast = true,
		};

		private static QExpressionColumn CreateCompositeKeyColumn(CompositeKey compositeKey, QTable sourceTable) => new QExpressionColumn(
			CompositeKeyHelper.CreateColumnExpression(sourceTable, compositeKey), compositeKey.ColumnName)
		{
			DataType = CompositeKeyHelper.CompositeKeyDataType.ToSqlDataType(),
		};

		private static WarehouseTableColumn CreateTrackedWarehouseColumn(IColumn column, IReadOnlyList<IColumn> keys)
		{
			// A column's key ordinal is its position in the key list, so key order decides the
			// warehouse key order.
			var i = keys.IndexOf(c => c.Id == column.Id);

			return i != -1
				? new WarehouseTableColumn(column.Name.Database, column.DataType.ToSqlDataType())
				{
					IsKey = true, IsNullable = false,
					KeyOrdinal = i
				}
				: new WarehouseTableColumn(column.Name.Database, column.DataType.ToSqlDataType());
		}

		private static WarehouseTableColumn CreateCompensatedWarehouseColumn(IColumn column)
		{
			return new WarehouseTableColumn(MeasureName(column), column.DataType.ToSqlDataType());
		}

		/// <summary>
		/// Measure columns get this prefix so they never clash with a regular column of the same
		/// database name, e.g. "Amount" becomes "Pelvazo_Measure:Amount".
		/// </summary>
		public static string MeasureName(IColumn column)
		{
			return $"Pelvazo_Measure:{column.Name.Database}";
		}
	}
}
