/*
 * Stores up to three published warehouse table ids for each pipeline id (incremental load,
 * duplicates and incremental keys) as one row of a warehouse table, through a StateRepository
 * bound to that table's id and schema. Each setter resolves its id through the executor's
 * SchemaInfo and changes only its own field, so the other two stored ids are kept. Each getter
 * reads the whole record and returns one field. The nested actions class turns keys and records
 * into SQL constraints and inserts, and turns rows back into records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using NodaTime;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph;
using Pelvazo.Utilities;
using static ObmeDor.Core.DomainModel.Pipelines.PublishedWarehouseIncrementalTablesRepositorySchema;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class PublishedWarehouseIncrementalTablesRepository : IPublishedWarehouseIncrementalTablesRepository
{
	/// <summary>
	/// Serves both as the state repository's executor and as the source of SchemaInfo used to
	/// resolve table ids.
	/// </summary>
	private IWarehouseCommandExecutor _executor;
	private readonly StateRepository<DomainObjectId, PublishedIncrementalTables> _stateRepository;

	/// <summary>
	/// These names must match the column names declared in TableSchema, because rows are read by
	/// ordinals looked up with them and inserts name their columns with them.
	/// </summary>
	private const string PipelineIdColumnName = "PipelineId";
	private const string IncrementalLoadSchemaColumnName = "IncrementalLoadSchema";
	private const string IncrementalLoadTableColumnName = "IncrementalLoadTable";
	private const string DuplicatesSchemaColumnName = "DuplicatesSchema";
	private const string DuplicatesTableColumnName = "DuplicatesTable";
	private const string IncrementalKeysSchemaColumnName = "IncrementalKeysSchema";
	private const string IncrementalKeysTableColumnName = "IncrementalKeysTable";
	
	public PublishedWarehouseIncrementalTablesRepository(IWarehouseCommandExecutor executor)
	{
		_executor = executor;
		// Table id and schema come from the statically imported schema class; the actions object
		// supplies key constraints, row parsing and insert building for that table.
		_stateRepository = new StateRepository<DomainObjectId, PublishedIncrementalTables>(TableId, TableSchema, new PublishedIncrementalTablesRepositoryActions(), _executor);
	}

	private INamedTableIdResolver SchemaInfo => _executor.SchemaInfo;

	public NamedTableId RetrieveIncrementalLoadTableId(DomainObjectId pipelineId, CancellationToken cancellationToken)
	{
		// If Get yields null, the null-conditional access below returns null instead of throwing.
		PublishedIncrementalTables publishedPipelineApiTables = _stateRepository.Get(pipelineId, cancellationToken);

		return publishedPipelineApiTables?.IncrementalLoadTable;
	}

	public void SetPublishedIncrementalLoadTableId(DomainObjectId pipelineId, WarehouseIncrementalLoadTempTable tableId)
	{
		var resolved = tableId.Safe(t => SchemaInfo.Resolve(t));

		// The first lambda builds a record with only this table set and the other two null; the
		// second copies an existing record and replaces just this field, so a previously set
		// duplicates or keys table survives.
		_stateRepository.CreateOrUpdate(pipelineId, () => PublishedIncrementalTables.Empty with{ IncrementalLoadTable = resolved }, value => value with { IncrementalLoadTable = resolved });
	}
	
	public NamedTableId RetrieveDuplicatesTableId(DomainObjectId pipelineId, CancellationToken cancellationToken)
	{
		PublishedIncrementalTables publishedPipelineApiTables = _stateRepository.Get(pipelineId, cancellationToken);
		
		return publishedPipelineApiTables?.DuplicatesTable;
	}

	public void SetPublishedDuplicatesTableId(DomainObjectId pipelineId, WarehouseCheckDuplicatesTempTableId tableId)
	{
		var resolved = tableId.Safe(t => SchemaInfo.Resolve(t));

		// Same create-or-update pattern as the incremental load setter, touching only
		// DuplicatesTable.
		_stateRepository.CreateOrUpdate(pipelineId, () => PublishedIncrementalTables.Empty with {DuplicatesTable = resolved}, value => value with {DuplicatesTable = resolved});
	}
	
	public NamedTableId RetrieveIncrementalKeysTableId(DomainObjectId pipelineId, CancellationToken cancellationToken)
	{
		PublishedIncrementalTables publishedPipelineApiTables = _stateRepository.Get(pipelineId, cancellationToken);
		
		return publishedPipelineApiTables?.IncrementalKeysTable;
	}

	public void SetPublishedIncrementalKeysTableId(DomainObjectId pipelineId, WarehouseIncrementalLoadKeysTable tableId)
	{
		var resolved = tableId.Safe(t => SchemaInfo.Resolve(t));

		// Same pattern again, touching only IncrementalKeysTable.
		_stateRepository.CreateOrUpdate(pipelineId, () => PublishedIncrementalTables.Empty with {IncrementalKeysTable = resolved}, value => value with {IncrementalKeysTable = resolved});
	}

	public IReadOnlyDictionary<DomainObjectId, IEnumerable<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken)
	{
		// Each pipeline maps to its non-null ids in the order load, duplicates, keys; for example
		// a record with only a duplicates table gives a one-element sequence, and one with none
		// gives an empty sequence. The Where runs only when the sequence is enumerated.
		return _stateRepository.GetAll(cancellationToken).ToDictionary(kvp => kvp.Key, kvp => new []{kvp.Value.IncrementalLoadTable, kvp.Value.DuplicatesTable, kvp.Value.IncrementalKeysTable}.Where(tid => tid != null));
	}
	
	public void ClearTableIds(DomainObjectId pipelineId)
	{
		_stateRepository.Remove(pipelineId);
	}

	/// <summary>
	/// Builds the filter PipelineId = the key's string form, typed as the Guid string type, which
	/// matches how GenerateInsert writes the key.
	/// </summary>
	private static IConstraint GeneratePipelineIdConstraint(DomainObjectId pipelineId) => 
		new QTwoExpressionConstraint(new QColumn(PipelineIdColumnName), ConstraintOperator.Equal,
			new QLiteral(PipelineIdDataType, pipelineId.ToString()));

	private static readonly SqlDataType PipelineIdDataType = PublishedWarehouseIncrementalTablesRepositorySchema.PipelineIdDataType;
	private static readonly SqlDataType PropertyValueDataType = PublishedWarehouseIncrementalTablesRepositorySchema.PropertyValueDataType;
	
	/// <summary>
	/// Immutable value of one row; a null property means that no id is stored for that table.
	/// </summary>
	private record PublishedIncrementalTables(
		NamedTableId IncrementalLoadTable,
		NamedTableId DuplicatesTable,
		NamedTableId IncrementalKeysTable)
	{
		public static PublishedIncrementalTables Empty => new(null, null, null);
	}
	
	private class PublishedIncrementalTablesRepositoryActions : IStateRepositoryActions<DomainObjectId, PublishedIncrementalTables>
	{
		public IConstraint GenerateKeyConstraint(DomainObjectId key) => GeneratePipelineIdConstraint(key);
		
		public DomainObjectId GetKeyFromRow(IDataRow row, IDataTableSchema schema)
		{
			// Expects the stored value as a string in a format Guid.Parse accepts; any other text
			// makes Guid.Parse throw FormatException.
			Guid id = Guid.Parse((string)row[schema.Ordinal(PipelineIdColumnName)]);
			return new DomainObjectId(id);
		}

		public PublishedIncrementalTables GetValueFromRow(IDataRow row, IDataTableSchema schema) => 
			new PublishedIncrementalTables(
				ReadTableId(row, schema, IncrementalLoadSchemaColumnName, IncrementalLoadTableColumnName),
				ReadTableId(row, schema, DuplicatesSchemaColumnName, DuplicatesTableColumnName),
				ReadTableId(row, schema, IncrementalKeysSchemaColumnName, IncrementalKeysTableColumnName));

		public QInsert GenerateInsert(PelvazoTableId tableId, DomainObjectId key, PublishedIncrementalTables value)
		{
			// Writes all seven columns; a null table id stores null in both its schema and table
			// columns, and ReadTableId reads that back as null.
			QInsert q = new QInsert(tableId);
			
			q.AddColumnValuePair(new QColumn(PipelineIdColumnName), 
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PipelineIdDataType, key.ToString()));
	
			q.AddColumnValuePair(new QColumn(IncrementalLoadSchemaColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.IncrementalLoadTable?.Schema));
			q.AddColumnValuePair(new QColumn(IncrementalLoadTableColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.IncrementalLoadTable?.Table));

			q.AddColumnValuePair(new QColumn(DuplicatesSchemaColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.DuplicatesTable?.Schema));
			q.AddColumnValuePair(new QColumn(DuplicatesTableColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.DuplicatesTable?.Table));

			q.AddColumnValuePair(new QColumn(IncrementalKeysSchemaColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.IncrementalKeysTable?.Schema));
			q.AddColumnValuePair(new QColumn(IncrementalKeysTableColumnName),
				new QLiteral(PublishedWarehouseIncrementalTablesRepository.PropertyValueDataType, value.IncrementalKeysTable?.Table));

			return q;
		}


		private static NamedTableId ReadTableId(IDataRow dataRow, IDataTableSchema schema, string schemaColumnName, string tableColumnName)
		{
			string srcSchema = (string)dataRow[schema.Ordinal(schemaColumnName)];
			string srcTable = (string)dataRow[schema.Ordinal(tableColumnName)];

			// A pair with either half missing is read as no table, so a row never yields a
			// NamedTableId with a null part.
			if (srcSchema == null || srcTable == null)
			{
				return null;
			}
		
			return new NamedTableId(srcSchema, srcTable);
		}
	}
}
