/*
 * Keeps, for each pipeline id, the schema and table name of its published history table in one
 * warehouse table. It does this by handing a generic StateRepository the table id, the table
 * layout and a nested actions class. SetTable first resolves any ITableId to a NamedTableId
 * through the executor's schema info, because only names are stored. The other public methods pass
 * straight through to the state repository. The actions class builds the key filter and the insert
 * statement, and rebuilds keys and values from rows, using the same column names the schema class
 * declares.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables
{
    internal class PublishedHistoryTablesRepository : IPublishedHistoryTablesRepository
    {
        /// <summary>
        /// These names must equal the column names in PublishedHistoryTablesRepositorySchema,
        /// because QColumn and schema.Ordinal find columns by these strings.
        /// </summary>
        private const string PipelineIdColumn = "PipelineId";
        private const string SchemaColumn = "Schema";
        private const string TableColumn = "Table";

        private readonly INamedTableIdResolver _tableIdResolver;
        private readonly StateRepository<DomainObjectId, NamedTableId> _stateRepository;

        public PublishedHistoryTablesRepository(IWarehouseCommandExecutor executor)
        {
            // The resolver comes from the same executor that the state repository writes through,
            // so table ids resolve against that warehouse.
            _tableIdResolver = executor.SchemaInfo;
            _stateRepository = new StateRepository<DomainObjectId, NamedTableId>(
                PublishedHistoryTablesRepositorySchema.TableId,
                PublishedHistoryTablesRepositorySchema.TableSchema,
                new PublishedHistoryTablesRepositoryActions(),
                executor);
        }

        public NamedTableId GetTable(DomainObjectId pipelineId, CancellationToken cancellationToken)
        {
            return _stateRepository.Get(pipelineId, cancellationToken);
        }

        public void SetTable(DomainObjectId pipelineId, ITableId table)
        {
            var namedTableId = _tableIdResolver.Resolve(table);
            _stateRepository.Set(pipelineId, namedTableId);
        }

        public void Delete(DomainObjectId pipelineId)
        {
            _stateRepository.Remove(pipelineId);
        }

        public IDictionary<DomainObjectId, NamedTableId> RetrieveAllTableIds(CancellationToken cancellationToken)
        {
            return _stateRepository.GetAll([], cancellationToken);
        }

        private class PublishedHistoryTablesRepositoryActions : IStateRepositoryActions<DomainObjectId, NamedTableId>
        {
            public IConstraint GenerateKeyConstraint(DomainObjectId key)
            {
                // Filters on PipelineId equal to the key's string form. That text must parse back
                // through Guid.Parse in GetKeyFromRow.
                return new QTwoExpressionConstraint(
                    new QColumn(PipelineIdColumn),
                    ConstraintOperator.Equal,
                    new QLiteral(PublishedHistoryTablesRepositorySchema.PipelineIdDataType, key.ToString()));
            }

            public DomainObjectId GetKeyFromRow(IDataRow row, IDataTableSchema schema)
            {
                // Reads PipelineId as text and parses it as a Guid. A value that is not a Guid
                // throws FormatException.
                return new DomainObjectId(Guid.Parse((string)row[schema.Ordinal(PipelineIdColumn)]));
            }

            public NamedTableId GetValueFromRow(IDataRow row, IDataTableSchema schema)
            {
                return new NamedTableId(
                    (string)row[schema.Ordinal(SchemaColumn)],
                    (string)row[schema.Ordinal(TableColumn)]);
            }

            public QInsert GenerateInsert(PelvazoTableId tableId, DomainObjectId key, NamedTableId value)
            {
                // Only PipelineId, Schema and Table are written. The four other columns in the
                // schema are declared nullable, so leaving them out is allowed.
                var insert = new QInsert(tableId);
                insert.AddColumnValuePair(
                    new QColumn(PipelineIdColumn),
                    new QLiteral(PublishedHistoryTablesRepositorySchema.PipelineIdDataType, key.ToString()));
                insert.AddColumnValuePair(
                    new QColumn(SchemaColumn),
                    new QLiteral(PublishedHistoryTablesRepositorySchema.SchemaDataType, value.Schema));
                insert.AddColumnValuePair(
                    new QColumn(TableColumn),
                    new QLiteral(PublishedHistoryTablesRepositorySchema.TableDataType, value.Table));
                return insert;
            }
        }
    }
}
