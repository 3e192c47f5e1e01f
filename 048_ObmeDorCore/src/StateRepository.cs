/*
 * Stores values under keys in one warehouse table by building SQL command objects and passing them
 * to a command executor. The actions object supplies key constraints, insert commands and the
 * conversion of rows back to keys and values. The class itself builds the selects over every
 * schema column, the deletes and the truncate. The read-modify-write helpers call Get and then Set
 * as separate executor calls.
 */
using ObmeDor.SqlGraph;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ObmeDor.Core
{
    public class StateRepository<TKey, TValue>
        where TValue : class
    {
        public StateRepository(PelvazoTableId repositoryTableId, WarehouseTableSchema tableSchema, IStateRepositoryActions<TKey, TValue> actions, IWarehouseCommandExecutor executor)
        {
            tableId = repositoryTableId;
            this.tableSchema = tableSchema;
            this.actions = actions;
            this.executor = executor;
        }

        /// <summary>
        /// Sends the delete for the key and the insert in one ExecuteNonQuery call, delete first.
        /// This keeps at most one row per key, as long as the key constraint matches the inserted
        /// row.
        /// </summary>
        public void Set(TKey key, TValue value)
        {
            var deleteCommand = GenerateDelete(key);
            var insertCommand = actions.GenerateInsert(tableId, key, value);
            var commands = new ReadOnlyArray<IModifySql>(new IModifySql[] { deleteCommand, insertCommand });
            executor.ExecuteNonQuery(commands, CancellationToken.None);
        }

        public TValue? Get(TKey key, CancellationToken cancellationToken)
        {
            var selectCommand = GenerateSelect(key);
            var result = executor.ExecuteTableQuery(selectCommand, cancellationToken);
            // SingleOrDefault throws if the key constraint matches more than one row. No row gives
            // the default, which is null for this class-constrained TValue.
            var value = result.Rows.ToList().SingleOrDefault();
            if (value == null)
            {
                return default(TValue);
            }

            return actions.GetValueFromRow(value, result.Schema);
        }

        public IDictionary<TKey, TValue> GetAll(CancellationToken cancellationToken)
        {
            return GetAll(Array.Empty<IConstraint>(), cancellationToken);
        }

        /// <summary>
        /// An empty constraint list leaves the select unfiltered. Otherwise all constraints are
        /// ANDed together into one composite constraint.
        /// </summary>
        public IDictionary<TKey, TValue> GetAll(IReadOnlyList<IConstraint> constraints, CancellationToken cancellationToken)
        {
            var selectCommand = GenerateSelectWithoutConstraint();
            if (constraints.Any())
            {
                selectCommand.AddConstraint(new QCompositeConstraint(constraints, CompositeConstraintOperator.And));
            }

            var result = executor.ExecuteTableQuery(selectCommand, cancellationToken);
            var resultSchema = result.Schema;

            // ToDictionary throws if two rows map to the same key.
            return result.Rows.ToDictionary(r => actions.GetKeyFromRow(r, resultSchema), r => actions.GetValueFromRow(r, resultSchema));
        }

        public void CreateOrUpdate(TKey key, Func<TValue> create, Func<TValue, TValue> update)
        {
            var currentValue = Get(key, CancellationToken.None);
            // create runs only when the expression on the left yields null, for example when no
            // row exists for the key.
            var newValue = currentValue.Safe(update) ?? create();
            Set(key, newValue);
        }

        public void Update(TKey key, Func<TValue, TValue> updater)
        {
            var currentValue = Get(key, CancellationToken.None);

            // A missing key is left absent; the updater is not called and nothing is written.
            if (currentValue != null)
            {
                var updatedValue = updater(currentValue);
                Set(key, updatedValue);
            }
        }

        public void Remove(TKey key)
        {
            var deleteCommand = GenerateDelete(key);
            executor.ExecuteNonQuery(deleteCommand, CancellationToken.None);
        }

        public void RemoveAll()
        {
            // Empties the whole table with a single truncate instead of per-key deletes.
            var truncateCommand = new QTruncate(tableId);
            executor.ExecuteNonQuery(truncateCommand, CancellationToken.None);
        }

        private QSelect GenerateSelect(TKey key)
        {
            var q = GenerateSelectWithoutConstraint();
            q.AddConstraint(actions.GenerateKeyConstraint(key));

            return q;
        }

        private QSelect GenerateSelectWithoutConstraint()
        {
            var table = new QTable(tableId);
            var q = new QSelect(table) { SelectType = QSelectType.Query };
            // Selects every column in the stored schema, each bound to the same table object, so
            // the rows match what GetKeyFromRow and GetValueFromRow read.
            q.AddColumns(tableSchema.Columns.Select(c => new QColumn(c.Name) { Table = table }));
            return q;
        }

        private QDelete GenerateDelete(TKey key)
        {
            var q = new QDelete(tableId);
            q.AddConstraint(actions.GenerateKeyConstraint(key));

            return q;
        }
        private PelvazoTableId tableId;
        private WarehouseTableSchema tableSchema;
        private IStateRepositoryActions<TKey, TValue> actions;
        private IWarehouseCommandExecutor executor;
    }
}
