/*
 * Decorates another warehouse command executor so that nearly every call is handed to an
 * exception-handling strategy as a parameterless delegate, and the strategy runs it and returns
 * its result. Each forwarding method captures its arguments in a lambda, so the wrapped executor
 * receives them unchanged, and any exception it throws passes through the strategy. The two
 * collaborators are set once in the constructor and shared by all members; no other state is kept.
 * A few members call the wrapped executor directly. Table query results get a second wrapper so
 * that reading their rows is also covered after the call has returned.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Serilog;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using GarmeFen.Core;
using Pelvazo.Collections;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// A command executor that runs the calls of a wrapped executor through an <see cref="IExceptionHandlingStrategy"/>.
    /// </summary>
    /// <see cref="ExceptionHandlingStrategyExtensions"/>
    public class WarehouseExceptionHandlingWarehouseCommandExecutor : IWarehouseCommandExecutor
    {
        /// <summary>
        /// The decorated executor, which every member forwards to, either inside a strategy
        /// delegate or directly. The preview-id members also cast it to
        /// IPreviewTempTableIdProvider, so it must implement that interface too for those calls to
        /// succeed.
        /// </summary>
        [UsedImplicitly("Tests via reflection")]
        private readonly IWarehouseCommandExecutor _wrapped;

        /// <summary>
        /// Shared by every wrapped call, including the row enumeration set up by
        /// HandleExceptionsInDataTable. One strategy therefore governs both a command and any later
        /// reading of its results.
        /// </summary>
        private readonly IExceptionHandlingStrategy _strategy;

        /// <summary>
        /// Stores both collaborators without checking them. A null executor or strategy only
        /// surfaces as a NullReferenceException on the first member that uses it.
        /// </summary>
        public WarehouseExceptionHandlingWarehouseCommandExecutor(IWarehouseCommandExecutor wrapped, IExceptionHandlingStrategy strategy)
        {
            _wrapped = wrapped;
            _strategy = strategy;
        }

        #region IPreviewTempTableIdProvider members
        /// <summary>
        /// The cast to the preview id provider happens inside the lambda. If the wrapped executor
        /// lacks that interface, the InvalidCastException is raised within TryExecute and reaches
        /// the strategy like any other failure. The five id arguments pass through untouched.
        /// </summary>
        public StepTransformPreviewViewId CreatePreviewTempTransformViewTableId(DatabaseName physicalName, int stepNumber, string viewSuffix, int transformNumber, Guid stepId)
        {
            return _strategy.TryExecute(() =>
                ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempTransformViewTableId(physicalName, stepNumber, viewSuffix, transformNumber, stepId));
        }

        /// <summary>
        /// Same pattern as the transform view id: the cast and the call both run inside the
        /// delegate, so the strategy sees cast failures as well as errors from building the id.
        /// </summary>
        public LoaderPreviewTableId CreatePreviewTempStagingTableId(DatabaseName tableName)
        {
            return _strategy.TryExecute(() =>
                ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempStagingTableId(tableName));
        }

        public PreviewTempWarehouseTableId CreatePreviewTempWarehouseTableId(DatabaseName tableName)
        {
            return _strategy.TryExecute(() =>
                ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempWarehouseTableId(tableName));
        }

        /// <summary>
        /// The pipeline and step id are captured by the closure. The strategy only receives a
        /// parameterless delegate, so it cannot inspect or alter these arguments.
        /// </summary>
        public PreviewTempHistoryTableId CreatePreviewTempHistoryTableId(IPipeline pipeline, Guid stepId)
        {
            return _strategy.TryExecute(() =>
                ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempHistoryTableId(pipeline, stepId));
        }

        public PreviewTempRestResultTableId CreatePreviewTempRestResultTableId(IPipeline pipeline, RestSettings restSettings)
        {
            return _strategy.TryExecute(() =>
                ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempRestResultTableId(pipeline, restSettings));
        }

        /// <summary>
        /// Unlike the preview-id members above, this one casts and calls outside the strategy. A
        /// cast failure, or any exception from the wrapped provider, reaches the caller exactly as
        /// thrown.
        /// </summary>
        public WarehouseQueryLoaderPreviewTableId CreateWarehouseQueryPreviewTableId(DatabaseName tableName)
        {
            return ((IPreviewTempTableIdProvider) _wrapped).CreateWarehouseQueryPreviewTableId(tableName);
        }

        /// <summary>
        /// Also runs the cast and the call directly, so exceptions reach the caller without passing
        /// through TryExecute.
        /// </summary>
        public ITableId CreatePreviewTempProcessTimestampTableId()
        {
            return ((IPreviewTempTableIdProvider) _wrapped).CreatePreviewTempProcessTimestampTableId();
        }
        #endregion

        #region IWarehouseCommandExecutor members

        /// <summary>
        /// Disposing the wrapped executor is itself routed through the strategy, so an exception
        /// raised during disposal is passed to the strategy like any command failure. The strategy
        /// object is not disposed here.
        /// </summary>
        public void Dispose()
        {
            _strategy.TryExecute(() => _wrapped.Dispose());
        }

        /// <summary>
        /// Read straight from the wrapped executor without the strategy, so any exception from the
        /// getter propagates unchanged.
        /// </summary>
        public WarehouseIdentifier WarehouseIdentifier
        {
            get { return _wrapped.WarehouseIdentifier; }
        }

        /// <summary>
        /// The cancellation token is captured and handed to the wrapped call, and this layer never
        /// checks it. What happens on cancellation depends on the wrapped executor and on the
        /// strategy's handling of whatever it throws.
        /// </summary>
        public WarehouseOwnershipStatus GetWarehouseOwnershipStatus(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetWarehouseOwnershipStatus(cancellationToken));
        }

        public WarehouseStatus GetWarehouseStatus(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetWarehouseStatus(cancellationToken));
        }

        public void TakeOwnershipOfWarehouse()
        {
            // The lambda produces no value here, so TryExecute is used in its form that takes an
            // action; the value-returning members pass a delegate whose result TryExecute hands
            // back.
            _strategy.TryExecute(() =>
                _wrapped.TakeOwnershipOfWarehouse());
        }

        public bool IsWarehouseInitialized(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.IsWarehouseInitialized(cancellationToken));
        }

        public string GetWarehouseInitializationScript(Collation collation)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetWarehouseInitializationScript(collation));
        }

        public void ApplyMaxDop(int maxDop, System.Threading.CancellationToken cancellationToken)
        {
            // Forwards directly without the strategy. A failure while applying the maxDop value
            // reaches the caller exactly as the wrapped executor throws it, and the value is
            // passed on unvalidated.
            _wrapped.ApplyMaxDop(maxDop, cancellationToken);
        }

        public void CreateWarehouse(Collation collation)
        {
            // Creating, renaming and dropping the warehouse each run as one delegate, so the
            // strategy treats each whole wrapped call as a single unit of work.
            _strategy.TryExecute(() =>
                _wrapped.CreateWarehouse(collation));
        }

        public void RenameWarehouse(string newName)
        {
            _strategy.TryExecute(() =>
                _wrapped.RenameWarehouse(newName));
        }

        public void DropWarehouse()
        {
            _strategy.TryExecute(() =>
                _wrapped.DropWarehouse());
        }

        public Collation GetCollation(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetCollation(cancellationToken));
        }

        public string GetTableProperty(ITableId tableId, string key, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetTableProperty(tableId, key, cancellationToken));
        }

        public void SetTableProperty(ITableId tableId, string key, string value)
        {
            _strategy.TryExecute(() =>
                _wrapped.SetTableProperty(tableId, key, value));
        }

        public void CreateView(ITableId viewName, IQuerySql fromSql, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.CreateView(viewName, fromSql, logger, cancellationToken));
        }

        public void CreateViewForPreview(IPreviewTableId viewName, IQuerySql fromSql, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.CreateViewForPreview(viewName, fromSql, logger, cancellationToken));
        }

        public void CreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.CreateTable(tableName, tableSchema, logger, cancellationToken));
        }

        public void CreateOrAlterTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.CreateOrAlterTable(tableName, tableSchema, logger, cancellationToken));
        }

        public TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // The two CreateOrRecreateTable overloads differ only by existingSchema. Each forwards
            // to the matching wrapped overload and hands back the TableCreationStatus that the
            // strategy returns.
            return _strategy.TryExecute(() =>
                _wrapped.CreateOrRecreateTable(tableName, tableSchema, logger, cancellationToken));
        }

        public TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, Maybe<WarehouseTableSchema> existingSchema, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.CreateOrRecreateTable(tableName, tableSchema, logger, existingSchema, cancellationToken));
        }

        public bool TableContainsColumnsEquivalentForData(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, System.Threading.CancellationToken cancellationToken)
        {
            // The table, view and schema column checks forward the caller's column list by
            // reference. This layer does not copy the list; only the wrapped executor reads it.
            return _strategy.TryExecute(() =>
                _wrapped.TableContainsColumnsEquivalentForData(tableId, columns, cancellationToken));
        }

        public bool ViewContainsColumnsEquivalentForData(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.ViewContainsColumnsEquivalentForData(tableId, columns, cancellationToken));
        }

        public bool SchemaContainsColumnsEquivalentForData(WarehouseTableSchema schema, IReadOnlyList<WarehouseTableColumn> columns)
        {
            return _strategy.TryExecute(() =>
                _wrapped.SchemaContainsColumnsEquivalentForData(schema, columns));
        }

        public WarehouseTableSchema GetWarehouseTableSchema(ITableId tableId, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetWarehouseTableSchema(tableId, cancellationToken));
        }

        public IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> GetWarehouseTableSchemas(IReadOnlyCollection<ITableId> tableIds, System.Threading.CancellationToken cancellationToken)
        {
            // The batch schema lookup is one delegate for all ids. A failure for any table is
            // therefore handled once for the whole collection rather than per id.
            return _strategy.TryExecute(() =>
                _wrapped.GetWarehouseTableSchemas(tableIds, cancellationToken));
        }

        public void CreateRelationship(WarehouseRelationship relationship, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.CreateRelationship(relationship, logger, cancellationToken));
        }

        public IReadOnlyList<WarehouseRelationshipSpecifier> GetRelationships(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetRelationships(logger, cancellationToken));
        }

        public IReadOnlyList<NamedWarehouseRelationship> GetRelationshipsForTable(ITableId tableId, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetRelationshipsForTable(tableId, logger, cancellationToken));
        }

        public void DropConstraint(string constraintName, ITableId owningTableId, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.DropConstraint(constraintName, owningTableId, logger, cancellationToken));
        }

        public long MaterializeTable(ITableId tableName, QSelect selectQuery, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // The strategy returns the long from the wrapped materialisation, and this layer
            // passes it through without adjustment.
            return _strategy.TryExecute(() =>
                _wrapped.MaterializeTable(tableName, selectQuery, tableSchema, logger, cancellationToken));
        }

        public long IncrementalAdd(ITableId table, ITableId adds, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.IncrementalAdd(table, adds, tableSchema, timestamp, logger, cancellationToken));
        }

        public long IncrementalMerge(ITableId table, ITableId updates, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, HashSet<ColumnId> columnsToExcludeFromTimestamp, System.Threading.CancellationToken cancellationToken)
        {
            // The exclusion set is handed over as the same HashSet instance. Any change the
            // wrapped executor makes to it is visible to the caller.
            return _strategy.TryExecute(() =>
                _wrapped.IncrementalMerge(table, updates, tableSchema, timestamp, logger, columnsToExcludeFromTimestamp, cancellationToken));
        }

        public long IncrementalDelete(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.IncrementalDelete(table, existing, tableSchema, logger, cancellationToken));
        }

        public long MergeExistingTimestamps(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, HashSet<ColumnId> columnsToExcludeFromTimestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.MergeExistingTimestamps(table, existing, tableSchema, columnsToExcludeFromTimestamp, logger, cancellationToken));
        }

        public long DeleteMatchingKeys(ITableId table, ITableId deletes, WarehouseTableSchema deleteTableSchema, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.DeleteMatchingKeys(table, deletes, deleteTableSchema, logger, cancellationToken));
        }

        public long PopulateTable(ITableId table, IDataTable rows, MaterializeInfo materializeInfo, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // The caller's IDataTable is passed through without wrapping its rows, unlike
            // ExecuteTableQuery. Any enumeration the wrapped call performs before returning
            // happens inside the delegate and so is covered by the strategy.
            return _strategy.TryExecute(() =>
                _wrapped.PopulateTable(table, rows, materializeInfo, logger, cancellationToken));
        }

        public long PopulateTablePartition(ITableId table, IDataTable rows, StagingPartitionDefinition partitionDefinition, PartitionLoadInfo partitionLoadInfo, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.PopulateTablePartition(table, rows, partitionDefinition, partitionLoadInfo, logger, cancellationToken));
        }

        public long PopulateTablePartition(ITableId table, QSelect selectQuery, StagingPartitionDefinition partitionDefinition, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // This overload takes a select query instead of in-memory rows and has no
            // PartitionLoadInfo argument. It forwards to the matching wrapped overload.
            return _strategy.TryExecute(() =>
                _wrapped.PopulateTablePartition(table, selectQuery, partitionDefinition, logger, cancellationToken));
        }

        public long MaterializeHistory(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.MaterializeHistory(historyTable, schema, fromSql, timestamp, logger, cancellationToken));
        }

        public long MaterializeHistoryUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.MaterializeHistoryUpdates(historyTable, schema, fromSql, timestamp, logger, cancellationToken));
        }

        public long BackfillHistory(ITableId historyTable, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // newColumns is forwarded as the same IEnumerable. If it is lazy, the wrapped executor
            // evaluates it inside the delegate.
            return _strategy.TryExecute(() =>
                _wrapped.BackfillHistory(historyTable, schema, newColumns, logger, cancellationToken));
        }

        public long MaterializeChangeTrackingFull(ITableId trackingTable, HistoryTableSchema schema, QSelect selectQuery, WarehouseTimeStamp timestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.MaterializeChangeTrackingFull(trackingTable, schema, selectQuery, timestamp, logger, cancellationToken));
        }

        public long MaterializeChangeTrackingUpdates(ITableId trackingTable, HistoryTableSchema schema, ITableId updates, WarehouseTimeStamp timestamp, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.MaterializeChangeTrackingUpdates(trackingTable, schema, updates, timestamp, logger, cancellationToken));
        }

        public void DropDatabaseObject(DatabaseObject databaseObject, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.DropDatabaseObject(databaseObject, cancellationToken));
        }

        public void DropView(ITableId view, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.DropView(view, cancellationToken));
        }

        public void DropTable(ITableId table, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.DropTable(table, cancellationToken));
        }

        public void ReplaceTable(ITableId table, ITableId otherTable, ILogger logger)
        {
            // Takes no cancellation token, matching the wrapped signature. The logger is forwarded
            // for the wrapped executor's own use.
            _strategy.TryExecute(() =>
                _wrapped.ReplaceTable(table, otherTable, logger));
        }

        public void RenameTable(ITableId toTable, ITableId fromTable, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // Arguments are forwarded in the same order they arrive, destination table first and
            // source table second.
            _strategy.TryExecute(() =>
                _wrapped.RenameTable(toTable, fromTable, logger, cancellationToken));
        }

        public bool TableExists(ITableId table, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.TableExists(table, cancellationToken));
        }

        public bool ViewExists(ITableId table, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.ViewExists(table, cancellationToken));
        }

        public long ExecuteNonQuery(IReadOnlyList<IModifySql> sql, System.Threading.CancellationToken cancellationToken)
        {
            // The whole list of modify statements goes to the wrapped executor in one delegate, so
            // the strategy handles the batch as one call. The returned long comes from the wrapped
            // executor.
            return _strategy.TryExecute(() =>
                _wrapped.ExecuteNonQuery(sql, cancellationToken));
        }

        public long ExecuteAndLogNonQuery(IReadOnlyList<IModifySql> sql, ILogger logger, IQueryMessageLogger queryMessageLogger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.ExecuteAndLogNonQuery(sql, logger, queryMessageLogger, cancellationToken));
        }

        public object ExecuteScalar(IQuerySql sql, System.Threading.CancellationToken cancellationToken)
        {
            // The scalar is typed as object, so a boxed value or a null result from the wrapped
            // executor passes straight through to the caller.
            return _strategy.TryExecute(() =>
                _wrapped.ExecuteScalar(sql, cancellationToken));
        }

        public object ExecuteScalar(IQuerySql sql, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.ExecuteScalar(sql, logger, cancellationToken));
        }

        public IDataTable ExecuteTableQuery(IQuerySql query, System.Threading.CancellationToken cancellationToken)
        {
            // Coverage comes in two layers: TryExecute guards the call that produces the table,
            // and HandleExceptionsInDataTable guards its rows. If the rows are produced lazily,
            // they are read after TryExecute has returned. Without the second wrapper, exceptions
            // raised while reading would happen outside the strategy.
            return HandleExceptionsInDataTable(_strategy.TryExecute(() =>
                _wrapped.ExecuteTableQuery(query, cancellationToken)));
        }

        private IDataTable HandleExceptionsInDataTable(IDataTable dataTable)
        {
            // Builds a new DataTable that keeps the original schema and wraps the original row
            // sequence in an ExceptionHandlingEnumerable bound to the same strategy. The source
            // rows are not read here.
            return new DataTable(dataTable.Schema, new ExceptionHandlingEnumerable<IDataRow>(dataTable.Rows, _strategy));
        }

        public long? GetTableRowCount(ITableId tableId, System.Threading.CancellationToken cancellationToken)
        {
            // The nullable count is passed through, so a null from the wrapped executor reaches
            // the caller unchanged.
            return _strategy.TryExecute(() =>
                _wrapped.GetTableRowCount(tableId, cancellationToken));
        }

        public IReadOnlyDictionary<ITableId, long?> GetTableRowCounts(IReadOnlyCollection<ITableId> tableIds, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetTableRowCounts(tableIds, cancellationToken));
        }

        public IDictionary<NamedTableId, WarehouseSpaceUsed> GetSpaceUsedByTables(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetSpaceUsedByTables(cancellationToken));
        }

        #region IWarehouseSecurityService members

        public void CreateOrUpdateRole(string roleName, IEnumerable<IRolePermission> permissions, System.Threading.CancellationToken cancellationToken)
        {
            // The security members all follow one pattern: each forwards its role or user name and
            // the token inside a single delegate. The permissions sequence is passed as given and
            // is read only by the wrapped executor.
            _strategy.TryExecute(() =>
                _wrapped.CreateOrUpdateRole(roleName, permissions, cancellationToken));
        }

        public void ResetRolePermissionsAndMembers(string roleName, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
               _wrapped.ResetRolePermissionsAndMembers(roleName, cancellationToken));
        }

        public void DropRoleMembers(string roleName, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.DropRoleMembers(roleName, cancellationToken));
        }

        public bool RoleExists(string roleName, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.RoleExists(roleName, cancellationToken));
        }

        public bool UserExists(string username, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.UserExists(username, cancellationToken));
        }

        public void DropRole(string roleName, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
               _wrapped.DropRole(roleName, cancellationToken));
        }

        public Maybe<SqlUserName> CreateOrUpdateUser(IUser user, System.Threading.CancellationToken cancellationToken)
        {
            // The strategy hands back the Maybe result of the wrapped call as it is, and this
            // layer adds no handling for an empty value.
            return _strategy.TryExecute(() =>
                _wrapped.CreateOrUpdateUser(user, cancellationToken));
        }

        public void DropUser(string userName, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
               _wrapped.DropUser(userName, cancellationToken));
        }

        public void AddRoleMember(string roleName, SqlUserName userName, System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
               _wrapped.AddRoleMember(roleName, userName, cancellationToken));
        }
        #endregion
        public ILoaned<DbConnection> GetDbConnection()
        {
            // Only obtaining the loaned connection runs through the strategy. Commands the caller
            // later runs on that connection are outside this decorator.
            return _strategy.TryExecute(() =>
                _wrapped.GetDbConnection());
        }

        public void ShrinkDatabase(int targetFreePercent, bool compactData, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // targetFreePercent and compactData are forwarded unchecked, and no range on the
            // percentage is enforced here.
            _strategy.TryExecute(() =>
                _wrapped.ShrinkDatabase(targetFreePercent, compactData, logger, cancellationToken));
        }

        public IReadOnlyList<DatabaseViewReference> GetViewDependencies(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetViewDependencies(cancellationToken));
        }

        public SizeInKilobytes GetAllocatedSpace(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // Allocated space and the storage limit come from separate wrapped calls, each in its
            // own delegate. The strategy handles a failure in either one on its own.
            return _strategy.TryExecute(()=>
                _wrapped.GetAllocatedSpace(logger, cancellationToken));
        }

        public SizeInKilobytes GetStorageLimit(ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(()=>
                _wrapped.GetStorageLimit(logger, cancellationToken));
        }

        /// <see cref="IWarehouseCommandExecutor.SchemaInfo"/>
        public IWarehouseSchemaInfo SchemaInfo
        {
            // Read directly from the wrapped executor, outside the strategy.
            get { return _wrapped.SchemaInfo; }
        }
        /// <see cref="IWarehouseCommandExecutor.LoadWarehouseVersion"/>
        public Version LoadWarehouseVersion(System.Threading.CancellationToken cancellationToken)
        {
            // Loading and storing the version both go through the strategy, whereas
            // LatestWarehouseVersion below is read directly.
            return _strategy.TryExecute(() =>
                _wrapped.LoadWarehouseVersion(cancellationToken));
        }

        /// <see cref="IWarehouseCommandExecutor.StoreWarehouseVersion"/>
        public void StoreWarehouseVersion(Version version)
        {
            _strategy.TryExecute(() =>
                _wrapped.StoreWarehouseVersion(version));
        }

        /// <see cref="IWarehouseCommandExecutor.LatestWarehouseVersion"/>
        public Version LatestWarehouseVersion
        {
            // Read directly, like SchemaInfo and WarehouseIdentifier, so exceptions from the
            // getter are not routed through the strategy.
            get { return _wrapped.LatestWarehouseVersion; }
        }

        public bool ShouldForceStructureUpdate(System.Threading.CancellationToken cancellationToken)
        {
            // The force-update check, StructureUpdated, ClearStructureTimestamp and the timestamp
            // query each forward separately. This layer keeps no structure timestamp of its own,
            // so how those values relate is up to the wrapped executor.
            return _strategy.TryExecute(() =>
                _wrapped.ShouldForceStructureUpdate(cancellationToken));
        }

        public void StructureUpdated(DateTime modelTimestamp)
        {
            _strategy.TryExecute(() =>
                _wrapped.StructureUpdated(modelTimestamp));
        }

        public void ClearStructureTimestamp(System.Threading.CancellationToken cancellationToken)
        {
            _strategy.TryExecute(() =>
                _wrapped.ClearStructureTimestamp(cancellationToken));
        }

        public DateTime? GetStructureUpdateModelTimestamp(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetStructureUpdateModelTimestamp(cancellationToken));
        }

        public void Upgrade(ILogger logger)
        {
            // Takes no cancellation token and runs as one delegate, so the strategy sees the whole
            // upgrade as a single call.
            _strategy.TryExecute(() =>
                _wrapped.Upgrade(logger));
        }

        public WarehouseTimeStamp GetCurrentTimestamp(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.GetCurrentTimestamp(cancellationToken));
        }

        public string RetrieveDiagnosticInformation(System.Threading.CancellationToken cancellationToken)
        {
            return _strategy.TryExecute(() =>
                _wrapped.RetrieveDiagnosticInformation(cancellationToken));
        }

        public void UpdateIndexes(ITableId tableId, IEnumerable<WarehouseIndex> indexes, ILogger logger, System.Threading.CancellationToken cancellationToken)
        {
            // The index sequence is forwarded as given, and the wrapped executor decides how these
            // indexes relate to the ones already on the table.
            _strategy.TryExecute(() =>
                _wrapped.UpdateIndexes(tableId, indexes, logger, cancellationToken));
        }

        #endregion
    }
}
