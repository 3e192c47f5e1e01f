/*
 * Copies the rows an incremental load must process from a warehouse source into a temp table and
 * returns the row count. Both public entry points share one path. When the SmarterIncrementalLoad
 * switch is on and the judged load type is AddAndUpdate, a keys table is first filled with the key
 * values changed since the last process time, and the temp table is then filled by joining the
 * source to those keys. Otherwise the source is filtered directly on a timestamp column. Each
 * materialization runs the published-table rename step, registers the table with the materialize
 * context unless NonTransientIncrementalLoadTables is on, and writes the rows through the
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.SqlGraph.Expressions;
using PelvazoConstraint = ObmeDor.SqlGraph.IConstraint;

namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// Registered as a single shared instance under its interface; it holds only the readonly injected
/// dependencies set in the constructor and keeps no per-call state.
/// </summary>
[SingleInstance(As = [typeof(ITimestampFilteredTempTableMaterializer)])]
public class TimestampFilteredTempTableMaterializer :
    ITimestampFilteredTempTableMaterializer
{
    /// <summary>
    /// Creates, per executor, the repository handed to the rename step and used to record the temp
    /// table as the pipeline's published incremental load table.
    /// </summary>
    private readonly IPublishedWarehouseIncrementalTablesRepositoryFactory _warehouseIncrementalTablesRepositoryFactory;
    /// <summary>
    /// Supplies, per executor, the timestamp repository passed to ActualLoadTypeJudge.
    /// </summary>
    private readonly IWarehouseIncrementalLoadTimestampRepositoryFactory _warehouseIncrementalLoadTimestampRepositoryFactory;
    /// <summary>
    /// Builds the incremental query whose changed rows feed the keys table, either from a table
    /// source or from change tracking columns.
    /// </summary>
    private readonly IFancyIncrementalQueryBuilder _fancyIncrementalQueryBuilder;
    /// <summary>
    /// Only passed on to ActualLoadTypeJudge.
    /// </summary>
    private readonly Relational.IProcessTableIdGenerator _processTableIdGenerator;

    public TimestampFilteredTempTableMaterializer(
        IPublishedWarehouseIncrementalTablesRepositoryFactory warehouseIncrementalTablesRepositoryFactory,
        IWarehouseIncrementalLoadTimestampRepositoryFactory warehouseIncrementalLoadTimestampRepositoryFactory,
        IFancyIncrementalQueryBuilder fancyIncrementalQueryBuilder,
        Relational.IProcessTableIdGenerator tableIdGenerator)
    {
        _warehouseIncrementalTablesRepositoryFactory = warehouseIncrementalTablesRepositoryFactory;
        _warehouseIncrementalLoadTimestampRepositoryFactory = warehouseIncrementalLoadTimestampRepositoryFactory;
        _fancyIncrementalQueryBuilder = fancyIncrementalQueryBuilder;
        _processTableIdGenerator = tableIdGenerator;
    }

    /// <summary>
    /// Handles a plain table source. On the plain path a SELECT of every schema column from
    /// sourceTable is built here and then filtered by timestamp. On the AddAndUpdate path the whole
    /// source table is joined to the keys table instead.
    /// </summary>
    public long MaterializeToTempTableForTable(IPipeline pipeline,
        IWarehouseCommandExecutor executor,
        WarehouseIncrementalLoadTempTable tempTable,
        ITableId sourceTable,
        Relational.WarehouseTableSchema schema,
        ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
        IMaterializeContext materializeContext,
        ProcessIncrementalLoadSettings processIncrementalLoadSettings,
        DomainModel.Parameters.IPipelineParametersProvider pipelineParametersProvider,
        IViewFinalizer viewFinalizer,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        // The keys-table path can only be taken with this switch on; when it is off, or the judged
        // type is not AddAndUpdate, control falls through to the plain timestamp filter below.
        if (ModellerCoreSwitch.SmarterIncrementalLoad.Enabled)
        {
            var actualLoadType = GetActualLoadType(pipeline, executor, processIncrementalLoadSettings, cancellationToken);
            if (actualLoadType is AddAndUpdate addAndUpdate)
            {
                // The keys table is created in the pipeline's derived database.
                var updatedKeysTable = new WarehouseIncrementalLoadKeysTable(pipeline.DerivedPipelineName.Database);

                var incrementalQuery = _fancyIncrementalQueryBuilder.BuildIncrementalQueryForTable(
                    pipeline, pipelineParametersProvider, executor.SchemaInfo, viewFinalizer, addAndUpdate);
                // Keys must be written before the join below reads them, and rows are selected
                // against addAndUpdate.LastProcessTime rather than warehousePipelineTimestamp.
                PopulateUpdatedKeysTable(pipeline, schema, executor, updatedKeysTable, incrementalQuery,
                    addAndUpdate.LastProcessTime, materializeContext, logger, cancellationToken);

                return MaterializeTempTableFromUpdatedKeys(pipeline, schema, executor, tempTable, new QTable(updatedKeysTable), new QTable(sourceTable), materializeContext, logger,
                    cancellationToken);
            }
        }

        var fromTable = new QTable(sourceTable);
        var incrementalLoadQuery = new QSelect(fromTable);
        // Columns are bound to fromTable, the same source that the later timestamp constraint
        // resolves through query.From.
        incrementalLoadQuery.AddColumns(schema.Columns.Select(c => new QColumn(c.Name) { Table = fromTable }));

        return MaterializeTempTableForPlainIncrementalLoad(pipeline, executor, tempTable, incrementalLoadQuery, schema, warehousePipelineTimestamp, materializeContext,
            processIncrementalLoadSettings, logger, cancellationToken);
    }

    /// <summary>
    /// Same flow as MaterializeToTempTableForTable, but the caller supplies the source query and
    /// the incremental query is built from change tracking columns. On the plain path the timestamp
    /// constraint is added to sourceQuery in place, so the caller's query object is changed.
    /// </summary>
    public long MaterializeToTempTableForChangeTracking(IPipeline pipeline,
        IWarehouseCommandExecutor executor,
        WarehouseIncrementalLoadTempTable tempTable,
        QSelect sourceQuery,
        Relational.WarehouseTableSchema schema,
        ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
        IMaterializeContext materializeContext,
        ProcessIncrementalLoadSettings processIncrementalLoadSettings,
        DomainModel.Parameters.IPipelineParametersProvider pipelineParametersProvider,
        ChangeTrackingColumns changeTrackingColumns,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        if (ModellerCoreSwitch.SmarterIncrementalLoad.Enabled)
        {
            var actualLoadType = GetActualLoadType(pipeline, executor, processIncrementalLoadSettings, cancellationToken);
            if (actualLoadType is AddAndUpdate addAndUpdate)
            {
                var updatedKeysTable = new WarehouseIncrementalLoadKeysTable(pipeline.DerivedPipelineName.Database);

                var incrementalQuery = _fancyIncrementalQueryBuilder.BuildIncrementalQueryForChangeTracking(pipeline, pipelineParametersProvider, executor.SchemaInfo,
                    changeTrackingColumns, addAndUpdate);

                PopulateUpdatedKeysTable(pipeline, schema, executor, updatedKeysTable, incrementalQuery,
                    addAndUpdate.LastProcessTime, materializeContext, logger, cancellationToken);

                return MaterializeTempTableFromUpdatedKeys(pipeline, schema, executor, tempTable, new QTable(updatedKeysTable), sourceQuery, materializeContext, logger, cancellationToken);
            }
        }

        return MaterializeTempTableForPlainIncrementalLoad(pipeline, executor, tempTable, sourceQuery, schema, warehousePipelineTimestamp, materializeContext,
            processIncrementalLoadSettings, logger, cancellationToken);
    }

    /// <summary>
    /// Filters sourceQuery to rows whose load timestamp column is at or after the stored timestamp
    /// and copies them into tempTable. For example, with AddOnly and a CreatedTime of 09:00, only
    /// rows with Pelvazo_CreatedTime &gt;= 09:00 are copied. Any other load type compares
    /// Pelvazo_Timestamp with ModifiedTime instead.
    /// </summary>
    private long MaterializeTempTableForPlainIncrementalLoad(IPipeline pipeline,
        IWarehouseCommandExecutor executor,
        WarehouseIncrementalLoadTempTable tempTable,
        QSelect sourceQuery,
        Relational.WarehouseTableSchema schema,
        ValidWarehousePipelineTimestamp warehousePipelineTimestamp,
        IMaterializeContext materializeContext,
        ProcessIncrementalLoadSettings processIncrementalLoadSettings,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        // The temp table gets no unique constraints, a clustered primary key and rowstore layout,
        // whatever the target schema says; the record with-expression makes a copy, so the
        // caller's schema is left as it is.
        schema = schema with { Constraints = Array.Empty<Relational.WarehouseTableUniqueConstraint>(), PrimaryKeyIsClustered = true, IsColumnStore = false };

        var loadTimestamp = processIncrementalLoadSettings.IncrementalLoadType == ProcessIncrementalLoadType.AddOnly
            ? warehousePipelineTimestamp.CreatedTime
            : warehousePipelineTimestamp.ModifiedTime;
        var loadTimestampColumn = processIncrementalLoadSettings.IncrementalLoadType == ProcessIncrementalLoadType.AddOnly
            ? "Pelvazo_CreatedTime"
            : "Pelvazo_Timestamp";

        AddConstraint(sourceQuery, loadTimestampColumn, loadTimestamp);

        if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
        {
            // The resolved temp table is registered as a database object of this materialization
            // only while NonTransientIncrementalLoadTables is off.
            materializeContext.AddDatabaseObject(new DatabaseObject(TableType.Table, executor.SchemaInfo.Resolve(tempTable)));
        }

        var warehouseTablesRepository = _warehouseIncrementalTablesRepositoryFactory.Create(executor);

        var tableRenameWorker = new PublishedTableRenameWorker(executor);
        // The rename step runs before the new table id is recorded and before any rows are
        // written.
        tableRenameWorker.RenamePublishedTableIfRequired(pipeline, tempTable, warehouseTablesRepository, logger, cancellationToken);

        warehouseTablesRepository.SetPublishedIncrementalLoadTableId(pipeline.Id, tempTable);

        // The row count reported by the executor is logged and returned to the caller.
        var tempTableRowsCopied = executor.MaterializeTable(tempTable, sourceQuery, schema, logger, cancellationToken);

        logger.Debug(
            "Warehouse table incremental load: Rows copied to temp table: {RowsCopied}",
            tempTableRowsCopied);

        return tempTableRowsCopied;
    }

    /// <summary>
    /// Fills keysTable with one row per changed key value and its latest timestamps, keeping only
    /// the schema's key columns. Unlike the temp table paths, this method does not store the keys
    /// table id through SetPublishedIncrementalLoadTableId.
    /// </summary>
    private long PopulateUpdatedKeysTable(IPipeline pipeline,
        Relational.WarehouseTableSchema schema,
        IWarehouseCommandExecutor executor,
        WarehouseIncrementalLoadKeysTable keysTable,
        ISelectSource incrementalQuery,
        WarehouseTimeStamp incrementalLoadTimestamp,
        IMaterializeContext materializeContext,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        var keyColumns = schema.Columns.Where(c => c.IsKey).ToList();

        var (keysQuery, keysSchema) = GenerateUpdatedKeysQuery(incrementalQuery, incrementalLoadTimestamp, keyColumns);

        var warehouseTablesRepository = _warehouseIncrementalTablesRepositoryFactory.Create(executor);

        var tableRenameWorker = new PublishedTableRenameWorker(executor);
        tableRenameWorker.RenamePublishedTableIfRequired(pipeline, keysTable, warehouseTablesRepository, logger, cancellationToken);

        if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
        {
            // As for the temp table, registration happens only while
            // NonTransientIncrementalLoadTables is off.
            materializeContext.AddDatabaseObject(new DatabaseObject(TableType.Table, executor.SchemaInfo.Resolve(keysTable)));
        }

        var tempTableRowsCopied = executor.MaterializeTable(keysTable, keysQuery, keysSchema, logger, cancellationToken);

        logger.Debug(
            "Warehouse table incremental load: Rows copied to keys table: {RowsCopied}",
            tempTableRowsCopied);

        return tempTableRowsCopied;
    }

    /// <summary>
    /// Builds a grouped select of the key columns, MAX(Pelvazo_Timestamp) and
    /// MAX(Pelvazo_LookupTimestamp) over the changed rows, together with the schema for the table
    /// it fills.
    /// </summary>
    private static (QSelect, Relational.WarehouseTableSchema) GenerateUpdatedKeysQuery(
        ISelectSource incrementalQuery,
        WarehouseTimeStamp incrementalLoadTimestamp,
        IReadOnlyList<Relational.WarehouseTableColumn> keyColumns)
    {
        // The select reads from the incremental query itself, and every column added below is
        // bound to that source.
        var keysQuery = new QSelect(incrementalQuery);
        keysQuery.AddColumns(keyColumns.Select(c => new QColumn(c.Name) { Table = incrementalQuery }));

        keysQuery.AddColumn(
            new QExpressionColumn(
                new QAggregateExpression(new QColumn("Pelvazo_Timestamp") { Table = incrementalQuery }, AggregationFunction.Max), "Pelvazo_Timestamp"));

        // Only an IQuerySql source exposes its columns; any other source is treated as having no
        // lookup timestamp.
        var hasLookupTimestamp = incrementalQuery is IQuerySql sql && sql.Columns.Any(c => c.ColumnName == "Pelvazo_LookupTimestamp");
        if (hasLookupTimestamp)
        {
            keysQuery.AddColumn(
                new QExpressionColumn(
                    new QAggregateExpression(new QColumn("Pelvazo_LookupTimestamp") { Table = incrementalQuery }, AggregationFunction.Max),
                    "Pelvazo_LookupTimestamp"));
        }
        else
        {
            // Without a lookup timestamp, a NULL cast to UTC datetime still produces the column,
            // so the keys table always has both timestamp columns for the later join to read.
            keysQuery.AddColumn(
                new QExpressionColumn(
                    new QLiteral(SqlDateTimeDataType.Utc, null),
                    "Pelvazo_LookupTimestamp") { DataType = SqlDateTimeDataType.Utc, ExplicitCast = true });
        }

        // A row qualifies when every key is non-null and a timestamp is at or after the load
        // timestamp. The filter applies before grouping, so MAX runs only over qualifying rows.
        // Example: key 7 has rows at 10:00 and 12:00 and the load timestamp is 11:00; the result
        // is one keys row, 7 with 12:00.
        PelvazoConstraint constraint = new QCompositeConstraint(
            [
                ..keyColumns.Select(c => NotNullConstraint(c, incrementalQuery)),
                IncrementalQueryTimestampConstraint(incrementalLoadTimestamp, incrementalQuery, hasLookupTimestamp)
            ],
            CompositeConstraintOperator.And);

        keysQuery.AddConstraint(constraint);
        // Grouping by all key columns yields one row per distinct key combination.
        foreach (var column in keyColumns)
        {
            keysQuery.AddGroupBy(new QColumn(column.Name) { Table = incrementalQuery });
        }

        // Reuses the key column definitions and adds two datetime columns to receive the two
        // timestamp values selected above.
        var keysSchema = new Relational.WarehouseTableSchema(
            [
                ..keyColumns,
                new Relational.WarehouseTableColumn("Pelvazo_Timestamp", new SqlDateTimeDataType(), null),
                new Relational.WarehouseTableColumn("Pelvazo_LookupTimestamp", new SqlDateTimeDataType(), null)
            ], Array.Empty<Relational.WarehouseTableUniqueConstraint>(), true,
            false);

        return (keysQuery, keysSchema);
    }

    /// <summary>
    /// Selects the source joined to the keys table on every key column, so only source rows whose
    /// key was collected are copied. The schema is reshaped as on the plain path.
    /// </summary>
    private long MaterializeTempTableFromUpdatedKeys(
        IPipeline pipeline,
        Relational.WarehouseTableSchema schema,
        IWarehouseCommandExecutor executor,
        WarehouseIncrementalLoadTempTable tempTable,
        ISelectSource updatedKeysQuery,
        ISelectSource sourceQuery,
        IMaterializeContext materializeContext,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        schema = schema with { Constraints = Array.Empty<Relational.WarehouseTableUniqueConstraint>(), PrimaryKeyIsClustered = true, IsColumnStore = false };

        var incrementalQuery = new QSelect(sourceQuery);
        var join = new QJoin(updatedKeysQuery);

        // One equality per key column is added to the join condition.
        foreach (var key in schema.Columns.Where(c => c.IsKey))
        {
            join.AddConstraint(new QTwoExpressionConstraint(new QColumn(key.Name) { Table = sourceQuery }, ConstraintOperator.EqualTo,
                new QColumn(key.Name) { Table = updatedKeysQuery }));
        }

        incrementalQuery.AddJoinStatement(join);

        foreach (var column in schema.Columns)
        {
            // Pelvazo_Timestamp comes from the keys table, not from the source row. A NULL lookup
            // timestamp makes the CASE test not true, so the plain timestamp is used: 12:00 with
            // 13:00 gives 13:00, while 12:00 with NULL gives 12:00.
            if (column.Name == "Pelvazo_Timestamp")
            {
                // Use the later of the timestamp and the lookup timestamp from the updated keys
                incrementalQuery.AddColumn(
                    new QExpressionColumn(
                        new QCase(
                            [
                                new QCaseWhenThenStatement(
                                    new QTwoExpressionConstraint(new QColumn("Pelvazo_LookupTimestamp") { Table = updatedKeysQuery }, ConstraintOperator.GreaterThanOrEqualTo,
                                        new QColumn("Pelvazo_Timestamp") { Table = updatedKeysQuery }),
                                    new QColumn("Pelvazo_LookupTimestamp") { Table = updatedKeysQuery })
                            ], new QColumn("Pelvazo_Timestamp") { Table = updatedKeysQuery }), "Pelvazo_Timestamp"));
            }
            else
            {
                // Every other column comes from the source row, in schema order.
                incrementalQuery.AddColumn(new QColumn(column.Name) { Table = sourceQuery });
            }
        }

        if (!ModellerCoreSwitch.NonTransientIncrementalLoadTables.Enabled)
        {
            materializeContext.AddDatabaseObject(new DatabaseObject(TableType.Table, executor.SchemaInfo.Resolve(tempTable)));
        }

        var warehouseTablesRepository = _warehouseIncrementalTablesRepositoryFactory.Create(executor);

        var tableRenameWorker = new PublishedTableRenameWorker(executor);
        tableRenameWorker.RenamePublishedTableIfRequired(pipeline, tempTable, warehouseTablesRepository, logger, cancellationToken);

        // Records tempTable as the pipeline's published incremental load table, after the rename
        // step.
        warehouseTablesRepository.SetPublishedIncrementalLoadTableId(pipeline.Id, tempTable);

        var tempTableRowsCopied = executor.MaterializeTable(tempTable, incrementalQuery, schema, logger, cancellationToken);

        logger.Debug(
            "Warehouse table incremental load: Rows copied to temp table: {RowsCopied}",
            tempTableRowsCopied);

        return tempTableRowsCopied;
    }

    /// <summary>
    /// Adds timestampColumn &gt;= timestampValue, converted to UTC, to the query, resolving the
    /// column against query.From.
    /// </summary>
    private static void AddConstraint(QSelect query, string timestampColumn, WarehouseTimeStamp timestampValue)
    {
        var constraint = new QTwoExpressionConstraint(new QColumn(timestampColumn) { Table = query.From }, ConstraintOperator.GreaterThanOrEqualTo,
            new QLiteral(new SqlDateTimeDataType(), timestampValue.ToDateTimeUtc()));

        query.AddConstraint(constraint);
    }

    /// <summary>
    /// Builds a new judge on each call, using a timestamp repository for this executor, and returns
    /// the ActualLoadType it judges from the configured load type.
    /// </summary>
    private ActualLoadType GetActualLoadType(IPipeline pipeline, IWarehouseCommandExecutor executor, ProcessIncrementalLoadSettings processIncrementalLoadSettings,
        CancellationToken cancellationToken)
    {
        var judge = new ActualLoadTypeJudge(_warehouseIncrementalLoadTimestampRepositoryFactory.CreateRepository(executor), _processTableIdGenerator);
        return judge.GetActualLoadType(pipeline, processIncrementalLoadSettings.IncrementalLoadType, cancellationToken);
    }

    /// <summary>
    /// Excludes rows whose key column is NULL from the keys table.
    /// </summary>
    private static PelvazoConstraint NotNullConstraint(Relational.WarehouseTableColumn column, ISelectSource incrementalQuery)
    {
        return new QNullConstraint(new QColumn(column.Name) { Table = incrementalQuery },
            NullConstraintOperator.IsNotNull);
    }

    /// <summary>
    /// Compares Pelvazo_Timestamp with the load timestamp, and also Pelvazo_LookupTimestamp when
    /// that column is present; either one being at or after the load timestamp is enough.
    /// </summary>
    private static PelvazoConstraint IncrementalQueryTimestampConstraint(
        WarehouseTimeStamp incrementalLoadTimestamp,
        ISelectSource incrementalQuery,
        bool hasLookupTimestampColumn)
    {
        var timestampQ = new QTwoExpressionConstraint(new QColumn("Pelvazo_Timestamp") { Table = incrementalQuery }, ConstraintOperator.GreaterThanOrEqualTo,
            new QLiteral(SqlDateTimeDataType.Utc, incrementalLoadTimestamp.ToDateTimeUtc()));

        // Without the lookup column, only the main timestamp is tested.
        if (!hasLookupTimestampColumn)
            return timestampQ;

        var lookupQ = new QTwoExpressionConstraint(
            new QColumn("Pelvazo_LookupTimestamp") { Table = incrementalQuery }, ConstraintOperator.GreaterThanOrEqualTo,
            new QLiteral(SqlDateTimeDataType.Utc, incrementalLoadTimestamp.ToDateTimeUtc()));

        return new QCompositeConstraint([timestampQ, lookupQ], CompositeConstraintOperator.Or);
    }
}
