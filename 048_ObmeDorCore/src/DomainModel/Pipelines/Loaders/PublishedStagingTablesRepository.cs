/*
 * Stores, for each pipeline data supplier (a pipeline id plus optional data source, source table
 * and virtual table ids), its published staging table, its preview staging table, when each was
 * last migrated, and a flag for a staging migration with warnings. All of this lives in one
 * warehouse table behind a generic StateRepository keyed by PipelineDataSupplierId. The nested
 * actions class turns keys and values into SQL constraints and inserts, and turns rows back into
 * keys and values. Every setter goes through CreateOrUpdate, which applies a `with` update to the
 * stored record or to Empty, so one field changes and the others keep their values. Setting a
 * table id first blanks that table's names in any row that already holds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
	[NoAutomaticRegistration]
	internal class PublishedStagingTablesRepository : IPublishedStagingTablesRepository
	{
		/// <summary>
		/// The same executor serves the state repository and the direct UPDATE in
		/// ClearStateForTable, so both reach the same warehouse table.
		/// </summary>
		public PublishedStagingTablesRepository(IWarehouseCommandExecutor executor, IWarehouseTimeStampConverter warehouseTimeStampConverter)
		{
			_executor = executor;
			_stateRepository = new StateRepository<PipelineDataSupplierId, PublishedDataSupplierTables>(
				PublishedStagingTablesRepositorySchema.TableId,
				PublishedStagingTablesRepositorySchema.TableSchema,
				new PublishedStagingTablesRepositoryActions(warehouseTimeStampConverter),
				_executor);
		}

		/// <summary>
		/// Resolves a table id to a NamedTableId with schema and table names, which are what the
		/// rows store and match on.
		/// </summary>
		private INamedTableIdResolver SchemaInfo => _executor.SchemaInfo;

		public NamedTableId? RetrievePublishedStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
		{
			// A supplier with no row yields null here, so callers get null both for "no row" and
			// for "row without a staging table".
			var res = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
			return res?.StagingTable;
		}

		public void SetPublishedStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId? tableId)
		{
			// Clearing comes before the write. Other rows that named this table lose it, and then
			// this supplier's row gets it. The reverse order would blank this supplier's own fresh
			// value as well. A null tableId skips the clearing and just stores null.
			ClearStateForTable(tableId, StagingSchemaColumnName, StagingTableColumnName);
			// The id is resolved to schema and table names because the record and the columns hold
			// names, not the original id.
			var resolved = tableId.Safe(id => SchemaInfo.Resolve(id));
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingTable = resolved });
		}

		public Maybe<WarehouseTimeStamp> RetrieveStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
		{
			var res = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
			// The nullable timestamp is converted to Maybe, so a missing row and a stored null
			// timestamp reach the caller in the same form.
			return res?.StagingTableLastMigration;
		}

		public void ClearStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId)
		{
			// If the supplier has no row yet, this inserts one with every field empty.
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingTableLastMigration = null });
		}

		public void UpdateStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId)
		{
			// The time comes from the executor's GetCurrentTimestamp, not from the local clock,
			// and the call cannot be cancelled. It runs inside the update lambda, on whichever
			// branch CreateOrUpdate takes.
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingTableLastMigration = _executor.GetCurrentTimestamp(CancellationToken.None) });
		}

		public void SetStagingTableMigratedWithWarnings(PipelineDataSupplierId pipelineDataSupplierId)
		{
			// Only one flag exists and it is stored in the staging warnings column; the preview
			// table has no counterpart.
			CreateOrUpdate(pipelineDataSupplierId, value => value with { MigratedWithWarnings = true });
		}

		public void ClearStagingTableMigratedWithWarnings(PipelineDataSupplierId pipelineDataSupplierId)
		{
			CreateOrUpdate(pipelineDataSupplierId, value => value with { MigratedWithWarnings = false });
		}

		public IEnumerable<PipelineDataSupplierId> RetrieveAllDataSuppliersWithMigrationWarnings(CancellationToken cancellationToken)
		{
			// Every row is read and the filter runs in memory, not in SQL.
			return _stateRepository.GetAll(cancellationToken)
				.Where(kvp => kvp.Value.MigratedWithWarnings)
				.Select(kvp => kvp.Key);
		}

		public NamedTableId? RetrievePublishedPreviewStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
		{
			var res = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
			return res?.StagingPreviewTable;
		}

		public void SetPublishedPreviewStagingTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId? tableId)
		{
			ClearStateForTable(tableId, PreviewStagingSchemaColumnName, PreviewStagingTableColumnName);
			var resolved = tableId.Safe(id => SchemaInfo.Resolve(id));
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingPreviewTable = resolved });
		}

		public void ClearPreviewStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId)
		{
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingPreviewTableLastMigration = null });
		}

		public Maybe<WarehouseTimeStamp> RetrievePreviewStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
		{
			var res = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
			return res?.StagingPreviewTableLastMigration;
		}

		public void UpdatePreviewStagingTableLastMigrationTime(PipelineDataSupplierId pipelineDataSupplierId)
		{
			CreateOrUpdate(pipelineDataSupplierId, value => value with { StagingPreviewTableLastMigration = _executor.GetCurrentTimestamp(CancellationToken.None) });
		}

		public IEnumerable<PipelineDataSupplierId> RetrieveAllDataSuppliers(CancellationToken cancellationToken)
		{
			// Returns a key for every stored row, including rows whose table columns have all been
			// cleared.
			return _stateRepository.GetAll(cancellationToken).Select(kvp => kvp.Key);
		}

		public IDictionary<PipelineDataSupplierId, IEnumerable<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken)
		{
			// NotNull drops absent ids, so a supplier with neither table still appears, mapped to
			// an empty sequence.
			return _stateRepository.GetAll(cancellationToken).ToDictionary(
				kvp => kvp.Key,
				kvp => (IEnumerable<NamedTableId>)new[] { kvp.Value.StagingTable, kvp.Value.StagingPreviewTable }.NotNull());
		}

		public IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllStagingTableIds(CancellationToken cancellationToken)
		{
			// Rows without a staging table are skipped, so a supplier can be in
			// RetrieveAllDataSuppliers but missing here.
			return _stateRepository.GetAll(cancellationToken).Where(kvp => kvp.Value.StagingTable != null).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.StagingTable!);
		}

		public IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllStagingTableIds(DomainObjectId pipelineId, CancellationToken cancellationToken)
		{
			// These constraints filter in SQL by pipeline and by both staging name columns being
			// non-null. ReadTableId needs both names, so the later in-memory filter agrees with
			// them.
			var constraints = new IConstraint[]
			{
				GeneratePipelineIdConstraint(pipelineId),
				new QNullConstraint(new QColumn(StagingSchemaColumnName), NullConstraintOperator.IsNotNull),
				new QNullConstraint(new QColumn(StagingTableColumnName), NullConstraintOperator.IsNotNull)
			};
			return _stateRepository.GetAll(constraints, cancellationToken)
				.Where(kvp => kvp.Value.StagingTable != null).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.StagingTable!);
		}

		public IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllPreviewStagingTableIds(CancellationToken cancellationToken)
		{
			return _stateRepository.GetAll(cancellationToken).Where(kvp => kvp.Value.StagingPreviewTable != null).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.StagingPreviewTable!);
		}

		public IDictionary<PipelineDataSupplierId, NamedTableId> RetrieveAllPreviewStagingTableIds(DomainObjectId pipelineId, CancellationToken cancellationToken)
		{
			// Same filtering as the staging overload, but on the two preview name columns.
			IConstraint[] constraints = [
				GeneratePipelineIdConstraint(pipelineId),
				new QNullConstraint(new QColumn(PreviewStagingSchemaColumnName), NullConstraintOperator.IsNotNull),
				new QNullConstraint(new QColumn(PreviewStagingTableColumnName), NullConstraintOperator.IsNotNull),
			];
			return _stateRepository.GetAll(constraints, cancellationToken)
				.Where(kvp => kvp.Value.StagingPreviewTable != null).ToDictionary(kvp => kvp.Key, kvp => kvp.Value.StagingPreviewTable!);
		}

		public void ClearTableIds(PipelineDataSupplierId pipelineDataSupplierId)
		{
			// Removes the whole row, so timestamps and the warnings flag go too, not only the
			// table ids.
			_stateRepository.Remove(pipelineDataSupplierId);
		}

		public IDictionary<PipelineDataSupplierId, Maybe<WarehouseTimeStamp>> RetrieveAllStagingTableLastMigrationTime(DomainObjectId pipelineId, CancellationToken cancellationToken)
		{
			var constraints = new IConstraint[]
			{
				GeneratePipelineIdConstraint(pipelineId),
				new QNullConstraint(new QColumn(StagingSchemaColumnName), NullConstraintOperator.IsNotNull),
				new QNullConstraint(new QColumn(StagingTableColumnName), NullConstraintOperator.IsNotNull)
			};
			// A supplier can have a staging table but no migration time yet; such keys map to the
			// conversion of a null timestamp.
			return _stateRepository.GetAll(constraints, cancellationToken).ToDictionary(kvp => kvp.Key, kvp => (Maybe<WarehouseTimeStamp>)kvp.Value.StagingTableLastMigration);
		}

		public IDictionary<PipelineDataSupplierId, Maybe<WarehouseTimeStamp>> RetrieveAllPreviewStagingTableLastMigrationTime(DomainObjectId pipelineId, CancellationToken cancellationToken)
		{
			var constraints = new IConstraint[]
			{
				GeneratePipelineIdConstraint(pipelineId),
				new QNullConstraint(new QColumn(PreviewStagingSchemaColumnName), NullConstraintOperator.IsNotNull),
				new QNullConstraint(new QColumn(PreviewStagingTableColumnName), NullConstraintOperator.IsNotNull)
			};
			// As above, but keyed on preview table presence and returning the preview migration
			// time.
			return _stateRepository.GetAll(constraints, cancellationToken).ToDictionary(kvp => kvp.Key, kvp => (Maybe<WarehouseTimeStamp>)kvp.Value.StagingPreviewTableLastMigration);
		}

		/// <summary>
		/// Insert or update the row for this data supplier id using the supplied update function.
		/// </summary>
		/// <param name="pipelineDataSupplierId">Pipeline data supplier id</param>
		/// <param name="update">Function that returns the new values</param>
		private void CreateOrUpdate(PipelineDataSupplierId pipelineDataSupplierId, Func<PublishedDataSupplierTables, PublishedDataSupplierTables> update)
		{
			// Both branches use the same update. For a new supplier it applies to Empty:
			// SetStagingTableMigratedWithWarnings on an unknown key inserts a row with the flag
			// true and all tables and times null.
			_stateRepository.CreateOrUpdate(pipelineDataSupplierId, () => update(PublishedDataSupplierTables.Empty), value => update(value));
		}

		/// <summary>
		/// Clear the schema and table columns of every row that references the specified table.
		/// </summary>
		private void ClearStateForTable(ITableId? tableId, string schemaNameColumn, string tableNameColumn)
		{
			// A null id names no table, so there is nothing to clear.
			if (tableId == null)
				return;
			var tableIdValue = SchemaInfo.Resolve(tableId);
			// The match is on schema and table name across all pipelines and suppliers. Only those
			// two columns are nulled; that column pair's last-migration time is left as it was.
			var update = QUpdate.Create(PublishedStagingTablesRepositorySchema.TableId,
				new[]
				{
					(new QColumn(schemaNameColumn), (IExpression)(new QLiteral(PropertyValueDataType, null))),
					(new QColumn(tableNameColumn), (IExpression)(new QLiteral(PropertyValueDataType, null))),
				},
				new IConstraint[]
				{
					new QTwoExpressionConstraint(new QColumn(schemaNameColumn), ConstraintOperator.Equal, new QLiteral(PropertyValueDataType, tableIdValue.Schema)),
					new QTwoExpressionConstraint(new QColumn(tableNameColumn), ConstraintOperator.Equal, new QLiteral(PropertyValueDataType, tableIdValue.Table)),
				}
			);
			// Runs straight away, outside the state repository, and cannot be cancelled.
			_executor.ExecuteNonQuery(update, CancellationToken.None);
		}

		private static IConstraint GeneratePipelineIdConstraint(DomainObjectId pipelineId)
		{
			// The pipeline id is compared as its ToString text, the same text GenerateInsert
			// writes and GetKeyFromRow parses back with Guid.Parse.
			return new QTwoExpressionConstraint(
				new QColumn(PipelineIdColumnName), ConstraintOperator.Equal, new QLiteral(PipelineIdDataType, pipelineId.ToString())
			);
		}

		private readonly IWarehouseCommandExecutor _executor;
		/// <summary>
		/// Holds every row of the table; all reads and most writes go through it, keyed by
		/// PipelineDataSupplierId.
		/// </summary>
		private readonly StateRepository<PipelineDataSupplierId, PublishedDataSupplierTables> _stateRepository;

		private static readonly SqlDataType PipelineIdDataType = PublishedStagingTablesRepositorySchema.PipelineIdDataType;
		private static readonly SqlDataType DataSourceIdDataType = PublishedStagingTablesRepositorySchema.DataSourceIdDataType;
		private static readonly SqlDataType SourceTableIdColumnDataType = PublishedStagingTablesRepositorySchema.SourceTableIdColumnDataType;
		private static readonly SqlDataType VirtualTableIdColumnDataType = PublishedStagingTablesRepositorySchema.PropertyValueDataType;
		private static readonly SqlDataType PropertyValueDataType = PublishedStagingTablesRepositorySchema.PropertyValueDataType;
		/// <summary>
		/// These names are used in generated SQL and looked up with schema.Ordinal when rows are
		/// read, so each must name a column of the table passed to the state repository.
		/// </summary>
		private const string PipelineIdColumnName = "PipelineId";
		private const string DataSourceIdColumnName = "DataSourceId";
		private const string SourceTableIdColumnName = "SourceTableId";
		private const string VirtualTableIdColumnName = "VirtualTableId";
		private const string StagingSchemaColumnName = "StagingSchemaName";
		private const string StagingTableColumnName = "StagingTableName";
		private const string StagingLastMigrationTimeColumnName = "StagingLastMigrationTime";
		private const string PreviewStagingSchemaColumnName = "PreviewStagingSchemaName";
		private const string PreviewStagingTableColumnName = "PreviewStagingTableName";
		private const string PreviewStagingLastMigrationTimeColumnName = "PreviewStagingLastMigrationTime";
		private const string StagingMigratedWithWarningsColumnName = "StagingMigratedWithWarnings";

		// Converts the generic state repository types to and from the types that are specific to this repository.
		private class PublishedStagingTablesRepositoryActions : IStateRepositoryActions<PipelineDataSupplierId, PublishedDataSupplierTables>
		{
			public PublishedStagingTablesRepositoryActions(IWarehouseTimeStampConverter timestampValueConverter)
			{
				_timestampValueConverter = timestampValueConverter;
			}

			/// <summary>
			/// Builds one constraint from all four key columns. Absent key parts compare against an
			/// empty string, which is the value GenerateInsert writes for them, so a key with a
			/// null data source still finds its row.
			/// </summary>
			public IConstraint GenerateKeyConstraint(PipelineDataSupplierId key)
			{
				return new QCompositeConstraint(
					new IConstraint[]
					{
						GeneratePipelineIdConstraint(key.PipelineId),
						GenerateDataSourceIdConstraint(key.DataSupplierId.DataSourceId),
						GenerateSourceTableIdConstraint(key.DataSupplierId.SourceTableId),
						GenerateVirtualTableIdConstraint(key.DataSupplierId.VirtualTableId),
					}
				);
			}

			public PipelineDataSupplierId GetKeyFromRow(IDataRow row, IDataTableSchema schema)
			{
				// The stored pipeline id must be text Guid.Parse accepts, or reading the row
				// throws.
				var pipelineId = new DomainObjectId(Guid.Parse((String)row[schema.Ordinal(PipelineIdColumnName)]));
				var dataSourceIdColumnValue = (string?)row[schema.Ordinal(DataSourceIdColumnName)];
				// An empty column means no data source. A key with a null DataSourceId is written
				// as "" and read back as null, so the round trip keeps it null.
				DomainObjectId? dataSourceId = !dataSourceIdColumnValue.IsNullOrEmpty() ? new DomainObjectId(Guid.Parse(dataSourceIdColumnValue)) : null;
				// NullIfEmpty undoes the empty-string substitution made on insert, for both string
				// key parts.
				string? sourceTableId = ((string?)row[schema.Ordinal(SourceTableIdColumnName)]).NullIfEmpty();
				string? virtualTableId = ((string?)row[schema.Ordinal(VirtualTableIdColumnName)]).NullIfEmpty();
				return new PipelineDataSupplierId(pipelineId, new DataSupplierId(dataSourceId, sourceTableId, virtualTableId));
			}

			public PublishedDataSupplierTables GetValueFromRow(IDataRow row, IDataTableSchema schema)
			{
				// The flag is stored as bool.TrueString or null. Only text that bool.TryParse
				// reads as true gives true; null, "False" or unparsable text give false.
				var migratedWithWarnings = ((string?)row[schema.Ordinal(StagingMigratedWithWarningsColumnName)])
					.Safe(v => bool.TryParse(v, out var parsed) && parsed);
				return new PublishedDataSupplierTables(
					ReadTableId(row, schema, StagingSchemaColumnName, StagingTableColumnName),
					ReadLastModifiedTime(row, schema, StagingLastMigrationTimeColumnName),
					ReadTableId(row, schema, PreviewStagingSchemaColumnName, PreviewStagingTableColumnName),
					ReadLastModifiedTime(row, schema, PreviewStagingLastMigrationTimeColumnName),
					migratedWithWarnings);
			}

			/// <summary>
			/// Writes every column. Key parts that are absent become empty strings, while absent
			/// tables, times and a false flag become null literals.
			/// </summary>
			public QInsert GenerateInsert(PelvazoTableId tableId, PipelineDataSupplierId key, PublishedDataSupplierTables value)
			{
				var insert = new QInsert(tableId);
				insert.AddColumnValuePair(new QColumn(PipelineIdColumnName), new QLiteral(PipelineIdDataType, key.PipelineId.ToString()));
				insert.AddColumnValuePair(new QColumn(DataSourceIdColumnName), new QLiteral(DataSourceIdDataType, key.DataSupplierId.DataSourceId?.ToString() ?? String.Empty));
				insert.AddColumnValuePair(new QColumn(SourceTableIdColumnName), new QLiteral(SourceTableIdColumnDataType, key.DataSupplierId.SourceTableId ?? String.Empty));
				insert.AddColumnValuePair(new QColumn(VirtualTableIdColumnName), new QLiteral(VirtualTableIdColumnDataType, key.DataSupplierId.VirtualTableId ?? String.Empty));
				insert.AddColumnValuePair(new QColumn(StagingSchemaColumnName), new QLiteral(PropertyValueDataType, value.StagingTable?.Schema));
				insert.AddColumnValuePair(new QColumn(StagingTableColumnName), new QLiteral(PropertyValueDataType, value.StagingTable?.Table));
				// The timestamp converter serializes the value into the same string column type
				// used for the table names.
				insert.AddColumnValuePair(new QColumn(StagingLastMigrationTimeColumnName), new QLiteral(PropertyValueDataType, _timestampValueConverter.ToSerializedValue(value.StagingTableLastMigration)));
				insert.AddColumnValuePair(new QColumn(PreviewStagingSchemaColumnName), new QLiteral(PropertyValueDataType, value.StagingPreviewTable?.Schema));
				insert.AddColumnValuePair(new QColumn(PreviewStagingTableColumnName), new QLiteral(PropertyValueDataType, value.StagingPreviewTable?.Table));
				insert.AddColumnValuePair(new QColumn(PreviewStagingLastMigrationTimeColumnName), new QLiteral(PropertyValueDataType, _timestampValueConverter.ToSerializedValue(value.StagingPreviewTableLastMigration)));
				// False is stored as null rather than "False". GetValueFromRow reads null as
				// false, so both forms mean the same.
				insert.AddColumnValuePair(new QColumn(StagingMigratedWithWarningsColumnName), new QLiteral(PropertyValueDataType, value.MigratedWithWarnings ? bool.TrueString : null));
				return insert;
			}

			private WarehouseTimeStamp? ReadLastModifiedTime(IDataRow dataRow, IDataTableSchema schema, string lastModifiedTimeColumnName)
			{
				// The converter turns the stored string back into a timestamp, and OrNull maps a
				// failed or empty conversion to null.
				return _timestampValueConverter.ToDomainValue((string?)dataRow[schema.Ordinal(lastModifiedTimeColumnName)]).OrNull();
			}

			private static NamedTableId? ReadTableId(IDataRow dataRow, IDataTableSchema schema, string schemaColumnName, string tableColumnName)
			{
				var schemaName = (String?)dataRow[schema.Ordinal(schemaColumnName)];
				var tableName = (String?)dataRow[schema.Ordinal(tableColumnName)];
				// Both names are needed. A row with only one of them, such as a schema without a
				// table, yields no table.
				return (schemaName != null && tableName != null) ? new NamedTableId(schemaName, tableName) : null;
			}

			private static IConstraint GenerateDataSourceIdConstraint(DomainObjectId? dataSourceId)
			{
				// A null data source becomes an empty string here, matching GenerateInsert, so
				// equality on the key column still works.
				return new QTwoExpressionConstraint(
					new QColumn(DataSourceIdColumnName), ConstraintOperator.Equal, new QLiteral(DataSourceIdDataType, dataSourceId == null ? String.Empty : dataSourceId.ToString())
				);
			}

			private static IConstraint GenerateSourceTableIdConstraint(string? sourceTableId)
			{
				return new QTwoExpressionConstraint(
					new QColumn(SourceTableIdColumnName), ConstraintOperator.Equal, new QLiteral(SourceTableIdColumnDataType, sourceTableId ?? String.Empty)
				);
			}

			private static IConstraint GenerateVirtualTableIdConstraint(string? virtualTableId)
			{
				return new QTwoExpressionConstraint(
					new QColumn(VirtualTableIdColumnName), ConstraintOperator.Equal, new QLiteral(VirtualTableIdColumnDataType, virtualTableId ?? String.Empty)
				);
			}

			private readonly IWarehouseTimeStampConverter _timestampValueConverter;
		}

		/// <summary>
		/// An immutable record, so the `with` expressions in the setters copy it and change one
		/// field each.
		/// </summary>
		private record PublishedDataSupplierTables(
			NamedTableId? StagingTable, WarehouseTimeStamp? StagingTableLastMigration,
			NamedTableId? StagingPreviewTable, WarehouseTimeStamp? StagingPreviewTableLastMigration,
			bool MigratedWithWarnings)
		{
			/// <summary>
			/// Returns a new all-null, unflagged record on every access; CreateOrUpdate uses it as
			/// the base for new rows.
			/// </summary>
			public static PublishedDataSupplierTables Empty => new PublishedDataSupplierTables(null, null, null, null, false);
		}
	}
}
