/*
 * Stores, for each pipeline and data supplier, the names of two staging tables in a warehouse
 * table: the incremental-load table and the incremental-deletes table. All reads and writes go
 * through a generic StateRepository, which is given the table id, the table schema, the executor
 * and a nested actions class. The actions class builds the four-column key predicate, turns rows
 * back into keys and values, and builds the INSERT for a key and value. Each setter resolves an
 * ITableId through the executor's schema info and then replaces only its own half of the stored
 * record. The factory builds a new repository around whichever executor it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Autofac.AttributeExtensions;

using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlParser;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders
{
    /// <summary>
    ///     Maintains a repository of incremental staging tables (inserts and deletes) for any of the pipelines,
    ///     per datasupplier. The entire table is keyed on PipelineId/DataSourceId/SourceTableId/VirtualTableId.
    ///     This enables multiple pipelines on the same datasource.
    /// </summary>
    [NoAutomaticRegistration]
    internal class PublishedStagingIncrementalTablesRepository : IPublishedStagingIncrementalTablesRepository
    {
        private static readonly SqlDataType PipelineIdDataType = PublishedStagingIncrementalTablesRepositorySchema.PipelineIdDataType;

        private static readonly SqlDataType DataSourceIdDataType = PublishedStagingIncrementalTablesRepositorySchema.DataSourceIdDataType;

        // Column names
        private const string PipelineIdColumnName = PublishedStagingIncrementalTablesRepositorySchema.PipelineIdColumn;

        private const string DataSourceIdColumnName = PublishedStagingIncrementalTablesRepositorySchema.DataSourceIdColumn;

        private const string SourceTableIdColumnName = PublishedStagingIncrementalTablesRepositorySchema.SourceTableIdColumn;

        private const string VirtualTableIdColumnName = PublishedStagingIncrementalTablesRepositorySchema.VirtualTableIdColumn;

        private const string IncrementalLoadSchemaColumnName = PublishedStagingIncrementalTablesRepositorySchema.IncrementalLoadSchemaColumnName;

        private const string IncrementalLoadTableColumnName = PublishedStagingIncrementalTablesRepositorySchema.IncrementalLoadTableColumnName;

        private const string IncrementalDeletesSchemaColumnName = PublishedStagingIncrementalTablesRepositorySchema.IncrementalDeletesSchemaColumnName;

        private const string IncrementalDeletesTableColumnName = PublishedStagingIncrementalTablesRepositorySchema.IncrementalDeletesTableColumnName;

        private static readonly SqlDataType SourceTableIdColumnDataType = PublishedStagingIncrementalTablesRepositorySchema.SourceTableIdColumnDataType;

        /// <summary>
        /// The virtual table id is written with the 4000-character property type, which matches how
        /// that column is declared in the schema class.
        /// </summary>
        private static readonly SqlDataType VirtualTableIdColumnDataType = PublishedStagingIncrementalTablesRepositorySchema.PropertyValueDataType;

        private static readonly SqlDataType PropertyValueDataType = PublishedStagingIncrementalTablesRepositorySchema.PropertyValueDataType;

        private readonly IWarehouseCommandExecutor _executor;

        /// <summary>
        /// Holds one stored row per PipelineDataSupplierId key. The value is the pair of table ids,
        /// either of which may be null.
        /// </summary>
        private readonly StateRepository<PipelineDataSupplierId, PublishedIncrementalTables> _stateRepository;

        /// <summary>
        ///     Delegate the SchemaInfo property to the warehouse executor's schema info
        /// </summary>
        private INamedTableIdResolver SchemaInfo => _executor.SchemaInfo;

        /// <summary>
        /// The executor is used twice: the state repository runs its commands through it, and
        /// SchemaInfo resolves table ids through it.
        /// </summary>
        public PublishedStagingIncrementalTablesRepository(IWarehouseCommandExecutor executor)
        {
            _executor = executor;
            _stateRepository = new StateRepository<PipelineDataSupplierId, PublishedIncrementalTables>(
                PublishedStagingIncrementalTablesRepositorySchema.TableId,
                PublishedStagingIncrementalTablesRepositorySchema.TableSchema,
                new PublishedStagingTablesRepositoryActions(),
                _executor);
        }

        public NamedTableId RetrieveIncrementalLoadTableId(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
        {
            // Get's result is followed by a null-conditional, so a null entry gives a null table
            // id. A stored row whose load half was never set also gives null.
            var persistedTableIds = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
            return persistedTableIds?.IncrementalLoadTable;
        }

        public void SetIncrementalLoadTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId)
        {
            // Before storing, the incoming id is resolved through the warehouse schema info into a
            // NamedTableId, which carries a schema and a table name.
            var resolved = SafeUtils.Safe(tableId, id => SchemaInfo.Resolve(id));
            // On first creation, the record starts from Empty with only the load table set, so the
            // deletes half stays null. On update, the existing record is copied and only the load
            // table is replaced, so a stored deletes table is kept.
            _stateRepository.CreateOrUpdate(
                pipelineDataSupplierId,
                () => PublishedIncrementalTables.Empty with { IncrementalLoadTable = resolved },
                value => value with { IncrementalLoadTable = resolved });
        }

        public NamedTableId RetrieveIncrementalDeletesTableId(PipelineDataSupplierId pipelineDataSupplierId, CancellationToken cancellationToken)
        {
            var persistedTableIds = _stateRepository.Get(pipelineDataSupplierId, cancellationToken);
            return persistedTableIds?.IncrementalDeletesTables;
        }

        public void SetIncrementalDeletesTableId(PipelineDataSupplierId pipelineDataSupplierId, ITableId tableId)
        {
            var resolved = SafeUtils.Safe(tableId, id => SchemaInfo.Resolve(id));
            // This mirrors SetIncrementalLoadTableId: a new record has only the deletes table set,
            // and an update keeps the stored load table.
            _stateRepository.CreateOrUpdate(
                pipelineDataSupplierId,
                () => PublishedIncrementalTables.Empty with { IncrementalDeletesTables = resolved },
                value => value with { IncrementalDeletesTables = resolved });
        }

        public IDictionary<PipelineDataSupplierId, IEnumerable<NamedTableId>> RetrieveAllTableIds(CancellationToken cancellationToken)
        {
            // Each entry's sequence is built from the load id followed by the deletes id and then
            // passed through NotNull. For example, a row holding only a load table is built from
            // the array [load, null].
            return _stateRepository.GetAll(cancellationToken)
                                   .ToDictionary(kvp => kvp.Key,
                                                 kvp => new[] { kvp.Value.IncrementalLoadTable, kvp.Value.IncrementalDeletesTables }.NotNull());
        }

        public void ClearTableIds(PipelineDataSupplierId pipelineDataSupplierId)
        {
            // Removal finds its row with the same four-part key as Get and CreateOrUpdate.
            _stateRepository.Remove(pipelineDataSupplierId);
        }

        /// <summary>
        /// The pipeline id is compared as its ToString text against a Guid-typed string column. The
        /// method sits on the outer class, and the nested actions class calls it as a private
        /// static member.
        /// </summary>
        private static IConstraint GeneratePipelineIdConstraint(DomainObjectId pipelineId)
        {
            return new QTwoExpressionConstraint(
                new QColumn(PipelineIdColumnName),
                ConstraintOperator.Equals,
                new QLiteral(PipelineIdDataType, pipelineId.ToString()));
        }

        /// <summary>
        ///     Row mapping and key constraints for the PublishedStagingIncrementalTables state repository.
        /// </summary>
        private class PublishedStagingTablesRepositoryActions : IStateRepositoryActions<PipelineDataSupplierId, PublishedIncrementalTables>
        {
            /// <summary>
            ///     Composite key predicate used by the per-entry Get/CreateOrUpdate/Remove operations.
            /// </summary>
            public IConstraint GenerateKeyConstraint(PipelineDataSupplierId key)
            {
                // The four equality checks are combined into one predicate. Missing key parts are
                // compared as empty strings, which is also what GenerateInsert writes. For
                // example, the key (P, null, "Orders", null) matches the row with DataSourceId ''
                // and VirtualTableId ''.
                return new QCompositeConstraint(
                    new[] { GeneratePipelineIdConstraint(key.PipelineId), GenerateDataSourceIdConstraint(key.DataSupplierId.DataSourceId), GenerateSourceTableIdConstraint(key.DataSupplierId.SourceTableId), GenerateVirtualTableIdConstraint(key.DataSupplierId.VirtualTableId) });
            }

            /// <summary>
            ///     Builds a composite key from the rows of the PublishedStaging table.
            /// </summary>
            public PipelineDataSupplierId GetKeyFromRow(IDataRow row, IDataTableSchema schema)
            {
                // The pipeline id has to be valid Guid text, because Guid.Parse throws
                // FormatException on anything else, empty text included.
                var pipelineId = new DomainObjectId(Guid.Parse((string)row[schema.Ordinal(PipelineIdColumnName)]));
                var dataSourceIdText = (string)row[schema.Ordinal(DataSourceIdColumnName)];
                // Empty data source text becomes a null id, which undoes the empty string that
                // GenerateInsert and the key constraint write for a missing id.
                DomainObjectId dataSourceId = dataSourceIdText.IsNotEmpty() ? new DomainObjectId(Guid.Parse(dataSourceIdText)) : null;
                // Empty source and virtual table ids become null again, so a key read back from a
                // row equals the key it was written with.
                var sourceTableId = ((string)row[schema.Ordinal(SourceTableIdColumnName)]).NullIfEmpty();
                var virtualTableId = ((string)row[schema.Ordinal(VirtualTableIdColumnName)]).NullIfEmpty();
                return new PipelineDataSupplierId(pipelineId, new DataSupplierId(dataSourceId, sourceTableId, virtualTableId));
            }

            /// <summary>
            ///     Builds a <see cref="PublishedIncrementalTables" /> from the rows of the PublishedStaging table.
            /// </summary>
            public PublishedIncrementalTables GetValueFromRow(IDataRow row, IDataTableSchema schema)
            {
                // The load pair is read first and the deletes pair second, in the record's
                // positional order.
                return new PublishedIncrementalTables(
                    ReadTableId(row, schema, IncrementalLoadSchemaColumnName, IncrementalLoadTableColumnName),
                    ReadTableId(row, schema, IncrementalDeletesSchemaColumnName, IncrementalDeletesTableColumnName));
            }

            /// <summary>
            ///     Builds the INSERT command to merge a <see cref="PublishedIncrementalTables" /> into the PublishedStaging table.
            /// </summary>
            public QInsert GenerateInsert(PelvazoTableId tableId, PipelineDataSupplierId key, PublishedIncrementalTables value)
            {
                // Each key column is given a value, and a missing part is written as an empty
                // string. That lets GetKeyFromRow and GenerateKeyConstraint treat null and empty
                // the same way.
                var insertCommand = new QInsert(tableId);
                insertCommand.AddColumnValuePair(
                    new QColumn(PipelineIdColumnName),
                    new QLiteral(PipelineIdDataType, key.PipelineId.ToString()));
                insertCommand.AddColumnValuePair(
                    new QColumn(DataSourceIdColumnName),
                    new QLiteral(DataSourceIdDataType, key.DataSupplierId.DataSourceId?.ToString() ?? string.Empty));
                insertCommand.AddColumnValuePair(
                    new QColumn(SourceTableIdColumnName),
                    new QLiteral(SourceTableIdColumnDataType, key.DataSupplierId.SourceTableId ?? string.Empty));
                insertCommand.AddColumnValuePair(
                    new QColumn(VirtualTableIdColumnName),
                    new QLiteral(VirtualTableIdColumnDataType, key.DataSupplierId.VirtualTableId ?? string.Empty));
                // A missing table id writes null into both its schema column and its table column.
                // ReadTableId then turns that pair back into a null id.
                insertCommand.AddColumnValuePair(
                    new QColumn(IncrementalLoadSchemaColumnName),
                    new QLiteral(PropertyValueDataType, value.IncrementalLoadTable?.Schema));
                insertCommand.AddColumnValuePair(
                    new QColumn(IncrementalLoadTableColumnName),
                    new QLiteral(PropertyValueDataType, value.IncrementalLoadTable?.Table));
                insertCommand.AddColumnValuePair(
                    new QColumn(IncrementalDeletesSchemaColumnName),
                    new QLiteral(PropertyValueDataType, value.IncrementalDeletesTables?.Schema));
                insertCommand.AddColumnValuePair(
                    new QColumn(IncrementalDeletesTableColumnName),
                    new QLiteral(PropertyValueDataType, value.IncrementalDeletesTables?.Table));
                return insertCommand;
            }

            /// <summary>
            ///     In the database, the values are stored as (schema, table); they are read back as a NamedTableId.
            ///     If either of table or schema is null, there is no table id.
            /// </summary>
            private static NamedTableId ReadTableId(IDataRow dataRow, IDataTableSchema schema, string schemaColumnName, string tableColumnName)
            {
                // Both casts expect the column value to be a string or null.
                var schemaColumnValue = (string)dataRow[schema.Ordinal(schemaColumnName)];
                var tableColumnValue = (string)dataRow[schema.Ordinal(tableColumnName)];
                return schemaColumnValue is null || tableColumnValue is null
                    ? null
                    : new NamedTableId(schemaColumnValue, tableColumnValue);
            }

            private static IConstraint GenerateDataSourceIdConstraint(DomainObjectId dataSourceId)
            {
                // A null data source id is compared as the empty string, the same value
                // GenerateInsert stores, so keys without a data source still find their row.
                return new QTwoExpressionConstraint(
                    new QColumn(DataSourceIdColumnName),
                    ConstraintOperator.Equals,
                    new QLiteral(DataSourceIdDataType, dataSourceId == null ? string.Empty : dataSourceId.ToString()));
            }

            private static IConstraint GenerateSourceTableIdConstraint(string sourceTableId)
            {
                // A null source table id is compared as the empty string, in line with
                // GenerateInsert.
                return new QTwoExpressionConstraint(
                    new QColumn(SourceTableIdColumnName),
                    ConstraintOperator.Equals,
                    new QLiteral(SourceTableIdColumnDataType, sourceTableId ?? string.Empty));
            }

            private static IConstraint GenerateVirtualTableIdConstraint(string virtualTableId)
            {
                // A null virtual table id is compared as the empty string, in line with
                // GenerateInsert.
                return new QTwoExpressionConstraint(
                    new QColumn(VirtualTableIdColumnName),
                    ConstraintOperator.Equals,
                    new QLiteral(VirtualTableIdColumnDataType, virtualTableId ?? string.Empty));
            }
        }

        /// <summary>
        /// Because this is a record, the setters can use with-expressions to copy an existing value
        /// and replace one table id.
        /// </summary>
        private record PublishedIncrementalTables(NamedTableId IncrementalLoadTable, NamedTableId IncrementalDeletesTables)
        {
            /// <summary>
            /// This is the starting value for a key that has no stored row yet. Both halves start
            /// null until a setter fills one of them in.
            /// </summary>
            public static PublishedIncrementalTables Empty => new(null, null);
        }
    }

    /// <summary>
    /// The factory is registered as a single instance. Each call to Create returns a fresh
    /// repository with its own state repository bound to the given executor.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPublishedStagingIncrementalTablesRepositoryFactory) })]
    internal class PublishedStagingIncrementalTablesRepositoryFactory : IPublishedStagingIncrementalTablesRepositoryFactory
    {
        public IPublishedStagingIncrementalTablesRepository Create(IWarehouseCommandExecutor executor)
        {
            return new PublishedStagingIncrementalTablesRepository(executor);
        }
    }
}
