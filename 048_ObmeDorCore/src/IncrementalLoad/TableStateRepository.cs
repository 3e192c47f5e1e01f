/*
 * Keeps per-table state of type TValue in a warehouse table, one row per table, keyed by that
 * table's schema name and table name. Every public method hands its work to a generic
 * StateRepository keyed by ITableId. The nested actions class tells that repository how to turn a
 * key into a row filter, how to read a key back from a row, and how to build an insert. It
 * resolves each ITableId to its schema and table names through the executor's SchemaInfo. The
 * caller's ITableStateRepositoryActions supplies only the value columns and how to read a value
 * from a row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.Core.IncrementalLoad
{
	[NoAutomaticRegistration]
	public class TableStateRepository<TValue> where TValue : class
	{
		/// <summary>
		/// The executor and repository table given here are passed on unchanged to this inner
		/// repository, which performs all reads and writes.
		/// </summary>
		private readonly StateRepository<ITableId, TValue> _innerRepository;

		private const string SchemaColumn = TableStateRepositorySchema.SchemaColumn;
		private const string TableColumn = TableStateRepositorySchema.TableColumn;
		private const int PipelineNameMaxLength = TableStateRepositorySchema.PipelineNameMaxLength;

		public TableStateRepository(
			PelvazoTableId repositoryTableId,
			WarehouseTableSchema tableSchema,
			ITableStateRepositoryActions<TValue> actions,
			IWarehouseCommandExecutor executor)
		{
			_innerRepository = new StateRepository<ITableId, TValue>(
				repositoryTableId,
				tableSchema,
				new TableStateRepositoryActions(actions, executor.SchemaInfo),
				executor);
		}

		public void Set(ITableId table, TValue value)
		{
			_innerRepository.Set(table, value);
		}

		public void CreateOrUpdate(
			ITableId table,
			Func<TValue> create,
			Func<TValue, TValue> update)
		{
			_innerRepository.CreateOrUpdate(table, create, update);
		}

		public void Update(
			ITableId table,
			Func<TValue, TValue> updater)
		{
			_innerRepository.Update(table, updater);
		}

		public TValue Get(ITableId table, CancellationToken cancellationToken)
		{
			return _innerRepository.Get(table, cancellationToken);
		}

		/// <summary>
		/// The cast assumes every key is a NamedTableId, which is what GetKeyFromRow builds. A key
		/// of any other type would throw InvalidCastException while the dictionary is being built.
		/// </summary>
		public IDictionary<NamedTableId, TValue> GetAll(CancellationToken cancellationToken)
		{
			return _innerRepository.GetAll(cancellationToken)
				.ToDictionary(kvp => (NamedTableId) kvp.Key, kvp => kvp.Value);
		}

		public void Remove(ITableId table)
		{
			_innerRepository.Remove(table);
		}

		public void RemoveAll()
		{
			_innerRepository.RemoveAll();
		}

		/// <summary>
		/// Adds the schema and table key handling around the caller's value-specific actions, so
		/// callers never deal with the two key columns.
		/// </summary>
		private class TableStateRepositoryActions : IStateRepositoryActions<ITableId, TValue>
		{
			private readonly ITableStateRepositoryActions<TValue> _innerActions;
			private readonly INamedTableIdResolver _schemaInfo;

			public TableStateRepositoryActions(
				ITableStateRepositoryActions<TValue> innerActions,
				INamedTableIdResolver schemaInfo)
			{
				_innerActions = innerActions;
				_schemaInfo = schemaInfo;
			}

			/// <summary>
			/// Resolving first lets any form of ITableId match rows that are stored by name. For
			/// example, a key that resolves to schema "dbo" and table "Orders" yields the filter
			/// Schema = 'dbo' AND Table = 'Orders'.
			/// </summary>
			public IConstraint GenerateKeyConstraint(ITableId key)
			{
				var namedTableId = _schemaInfo.Resolve(key);
				var tableConstraint = new QTwoExpressionConstraint(
					new QColumn(TableColumn),
					ConstraintOperator.EqualTo,
					new QLiteral(new SqlStringDataType(PipelineNameMaxLength), namedTableId.Table));
				var schemaConstraint = new QTwoExpressionConstraint(
					new QColumn(SchemaColumn),
					ConstraintOperator.EqualTo,
					new QLiteral(new SqlStringDataType(PipelineNameMaxLength), namedTableId.Schema));
				var compositeConstraint = new QCompositeConstraint(
					new List<IConstraint>
					{
						schemaConstraint,
						tableConstraint
					},
					CompositeConstraintOperator.And);
				return compositeConstraint;
			}

			/// <summary>
			/// This is the reverse of GenerateKeyConstraint. The two key columns are located by
			/// name through the schema ordinals rather than by fixed position.
			/// </summary>
			public ITableId GetKeyFromRow(IDataRow row, IDataTableSchema schema)
			{
				var schemaName = (string) row[schema.Ordinal(SchemaColumn)];
				var tableName = (string) row[schema.Ordinal(TableColumn)];
				return new NamedTableId(schemaName, tableName);
			}

			public TValue GetValueFromRow(
				IDataRow row,
				IDataTableSchema schema)
			{
				return _innerActions.GetValueFromRow(row, schema);
			}

			/// <summary>
			/// The two key columns are added first, followed by the columns from
			/// CreateValueColumns, all in one insert. Each value column comes as a column and value
			/// pair, which is added as it is.
			/// </summary>
			public QInsert GenerateInsert(
				PelvazoTableId repositoryTableId,
				ITableId key,
				TValue value)
			{
				var namedTableId = _schemaInfo.Resolve(key);
				QInsert insert = new QInsert(repositoryTableId);
				insert.AddColumnValuePair(
					new QColumn(SchemaColumn),
					new QLiteral(
						new SqlStringDataType(PipelineNameMaxLength),
						namedTableId.Schema));
				insert.AddColumnValuePair(
					new QColumn(TableColumn),
					new QLiteral(
						new SqlStringDataType(PipelineNameMaxLength),
						namedTableId.Table));

				_innerActions.CreateValueColumns(value).ForEach(cl => insert.AddColumnValuePair(cl.Item1, cl.Item2));

				return insert;
			}
		}
	}
}
