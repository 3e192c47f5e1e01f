using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Warehouse
{
    /// <summary>
    /// Contract for every operation against one warehouse database. It is disposable, so callers
    /// own each instance and must dispose it when done. The security and preview temp-table
    /// contracts are folded in so one executor serves all of them.
    /// </summary>
    public interface IWarehouseCommandExecutor : IPreviewTempTableIdProvider, IWarehouseSecurityService, IDisposable
    {
        /// <summary>
        /// Identifies which warehouse this executor targets; every other member acts on this one
        /// database.
        /// </summary>
        WarehouseIdentifier WarehouseIdentifier { get; }
        /// <summary>
        /// Tells whether this warehouse can be taken over, is already held by another owner, or
        /// holds data the tool did not create. Check it before TakeOwnershipOfWarehouse.
        /// </summary>
        WarehouseOwnershipStatus GetWarehouseOwnershipStatus(CancellationToken cancellationToken);
        WarehouseStatus GetWarehouseStatus(CancellationToken cancellationToken);
        /// <summary>
        /// Claims the warehouse for the current owner. Call it only after the ownership status
        /// allows it, or data that is not the tool's may be taken over.
        /// </summary>
        void TakeOwnershipOfWarehouse();

        /// <summary>
        /// Returns false for a database that exists but has not been set up yet; CreateWarehouse or
        /// the initialization script brings it to the initialized state.
        /// </summary>
        bool IsWarehouseInitialized(CancellationToken cancellationToken);
        /// <summary>
        /// Produces the setup script as text rather than running it, so it can be shown or run by
        /// hand. The collation is passed in because the script depends on it.
        /// </summary>
        string GetWarehouseInitializationScript(Collation collation);
        /// <summary>
        /// Sets the degree of parallelism the warehouse uses for its queries.
        /// </summary>
        void ApplyMaxDop(int maxDop, CancellationToken cancellationToken);
        /// <summary>
        /// The collation is fixed at creation; GetCollation reads it back later, so later DDL
        /// matches it.
        /// </summary>
        void CreateWarehouse(Collation collation);
        /// <summary>
        /// Renames the database itself. WarehouseIdentifier on this instance still shows the old
        /// name, so callers should create a new executor afterwards.
        /// </summary>
        void RenameWarehouse(string newName);
        /// <summary>
        /// Removes the whole warehouse and all its tables, history and security objects.
        /// </summary>
        void DropWarehouse();
        Collation GetCollation(CancellationToken cancellationToken);

        /// <summary>
        /// The connection is loaned, not owned. Return it by disposing the loan and do not close it
        /// directly, or the next borrower gets a closed connection.
        /// </summary>
        ILoaned<DbConnection> GetDbConnection();

        /// <summary> Retrieves the value of the given property from the metadata storage. Note: the property key is case sensitive.</summary>
        /// <param name="tableId">The database object the value is associated with (loadings, countslice or materialization).</param>
        /// <param name="key">The property key, case sensitive. Each database object can have several associated pieces of metadata</param>
        /// <param name="cancellationToken">A token that can be used to request cancellation of the request.</param>
        /// <returns>The C# equivalent of NULL if no value exists for the given key, or the value otherwise.</returns>
        string GetTableProperty(ITableId tableId, string key, CancellationToken cancellationToken);
        /// <summary>
        /// Writes the metadata value read back by GetTableProperty. The key is case sensitive here
        /// too, so "Foo" and "foo" are two separate entries.
        /// </summary>
        void SetTableProperty(ITableId tableId, string key, string value);

        /// <summary>Creates a persisted view in the warehouse using a DDL instruction.</summary>
        /// <param name="viewName">Name to use to persist the view.</param>
        /// <param name="fromSql">The SQL query that the view represents.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void CreateView(ITableId viewName, IQuerySql fromSql, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Same as CreateView but for preview objects, whose ids come from the preview temp-table
        /// id provider rather than the model.
        /// </summary>
        void CreateViewForPreview(IPreviewTableId viewName, IQuerySql fromSql, ILogger logger, CancellationToken cancellationToken);
        /// <summary>Creates a table in the warehouse using a DDL instruction.</summary>
        /// <param name="tableName">Name to use for the newly created table.</param>
        /// <param name="tableSchema">Schema of the table to create.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void CreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Creates or alter a table in the warehouse using a DDL instruction.</summary>
        /// <param name="tableName">Name to use for the newly created table.</param>
        /// <param name="tableSchema">Schema of the table to create or alter.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void CreateOrAlterTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Creates a table if it does not exist, or recreates it if it already exists.</summary>
        /// <param name="tableName">Name to use for the table.</param>
        /// <param name="tableSchema">Schema of the table to create.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        /// <returns>Whether the table was created, replaced an existing table, or was unchanged.</returns>
        TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Creates a table if it does not exist, or recreates it if it already exists.</summary>
        /// <param name="tableName">Name to use for the table.</param>
        /// <param name="tableSchema">Schema of the table to create.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="existingSchema">Pre-fetched schema of an existing table.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        /// <returns>Whether the table was created, replaced an existing table, or was unchanged.</returns>
        TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger, Maybe<WarehouseTableSchema> existingSchema, CancellationToken cancellationToken);

        /// <summary>Determines whether checks that the columns contained in the table schema are a superset of, or equivalent to, the columns provided.</summary>
        /// <param name="tableId">Name of the table to check schema for.</param>
        /// <param name="columns">List of columns to test to determine whether they are contained in the table schema.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        /// <returns>True if the schema is a subset of, or equivalent to, the columns provided, false otherwise.</returns>
        bool TableContainsColumnsEquivalentForData(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, CancellationToken cancellationToken);
        /// <summary>Determines whether checks that the columns contained in the view schema are a superset of, or equivalent to, the columns provided.</summary>
        /// <param name="tableId">Name of the view to check schema for.</param>
        /// <param name="columns">List of columns to test to determine whether they are contained in the view schema.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        /// <returns>True if the schema is a subset of, or equivalent to, the columns provided, false otherwise.</returns>
        bool ViewContainsColumnsEquivalentForData(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, CancellationToken cancellationToken);
        /// <summary>Determines whether checks that the columns contained in the schema are a superset of, or equivalent to, the columns provided.</summary>
        /// <param name="schema">Schema to check.</param>
        /// <param name="columns">List of columns to test to determine whether they are contained in the other schema.</param>
        /// <returns>True if the schema is a subset of, or equivalent to, the columns provided, false otherwise.</returns>
        bool SchemaContainsColumnsEquivalentForData(WarehouseTableSchema schema, IReadOnlyList<WarehouseTableColumn> columns);

        /// <summary>Retrieve the schema of the given table, or maybe nothing if it doesn't exist.</summary>
        /// <param name="tableId">Id of the table to retrieve the schema of.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        WarehouseTableSchema GetWarehouseTableSchema(ITableId tableId, CancellationToken cancellationToken);

        /// <summary>Retrieve schemas for the given tables, or nothing for those that do not exist.</summary>
        /// <param name="tableIds">Ids of the tables to retrieve schemas for.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> GetWarehouseTableSchemas(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken);

        /// <summary>Executes the instructions to Create a relationship/foreign key in the warehouse.</summary>
        /// <param name="relationship">Warehouse relationship specifier for the relationship.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void CreateRelationship(WarehouseRelationship relationship, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Lists every relationship in the warehouse, across all tables.
        /// </summary>
        IReadOnlyList<WarehouseRelationshipSpecifier> GetRelationships(ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Returns only the relationships that involve the given table, with their constraint
        /// names, so they can be passed to DropConstraint.
        /// </summary>
        IReadOnlyList<NamedWarehouseRelationship> GetRelationshipsForTable(ITableId tableId, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// The owning table must be the one that declares the constraint, since a constraint is
        /// dropped through its table.
        /// </summary>
        void DropConstraint(string constraintName, ITableId owningTableId, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Materializes a table from a (select) query.</summary>
        /// <remarks>Depending on the underlying platform, the materialization order may be:
        /// <list type="bullet">
        /// <item>Create a temporary table from the specified query of the select query using the table schema for column names and types.</item>
        /// <item>If the temp table was created match the schema exactly, swap (rename) the incumbent table with the temp table name.</item>
        /// <item>If the temp table created does not macth the schema exactly, throw an exception.</item>
        /// </list> </remarks>
        /// <param name="tableName">Name of the destination table to hold the result of the materialization.</param>
        /// <param name="selectQuery">Select query to use to populate the destination table.</param>
        /// <param name="tableSchema">Schema for the destination table.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long MaterializeTable(ITableId tableName, QSelect selectQuery, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Materializes a table from a history table.</summary>
        /// <param name="table">History table for the update..</param>
        /// <param name="adds">Name of the table (in the warehouse) to add incremental add information from.</param>
        /// <param name="tableSchema">Schema for the destination table.</param>
        /// <param name="timestamp">Timestamp to record for new rows (in the change detection columns).</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long IncrementalAdd(ITableId table, ITableId adds, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Upserts rows from the updates table into the target by key. Changes only in the excluded
        /// columns do not refresh the change timestamp. The return value is the number of rows
        /// affected.
        /// </summary>
        long IncrementalMerge(ITableId table, ITableId updates, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, HashSet<ColumnId> columnsToExcludeFromTimestamp, CancellationToken cancellationToken);
        /// <summary>
        /// Removes target rows whose keys no longer appear in the existing table, so it must be
        /// given the full current key set, not just a delta.
        /// </summary>
        long IncrementalDelete(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Merge (full) table on incrementally loaded tables.</summary>
        /// <param name="table">Name of table to modify the data state on.</param>
        /// <param name="existing">Name of table with data to use to determine the table's data state.</param>
        /// <param name="tableSchema">Schema for the target table.</param>
        /// <param name="columnsToExcludeFromTimestamp">Columns to exclude from the update to timestamp.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long MergeExistingTimestamps(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, HashSet<ColumnId> columnsToExcludeFromTimestamp, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Deletes from the table every row whose key matches a row in the deletes table. The
        /// deletes schema only needs the key columns.
        /// </summary>
        long DeleteMatchingKeys(ITableId table, ITableId deletes, WarehouseTableSchema deleteTableSchema, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Bulk-loads in-memory rows into a warehouse table; materializeInfo controls how the load
        /// is applied. The return value is the number of rows written.
        /// </summary>
        long PopulateTable(
            ITableId table,
            IDataTable rows,
            MaterializeInfo materializeInfo,
            ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>
        /// Loads in-memory rows into a single partition of a staging table. The other partitions
        /// are left untouched, so partitions can be refreshed one at a time.
        /// </summary>
        long PopulateTablePartition(
            ITableId table,
            IDataTable rows,
            StagingPartitionDefinition partitionDefinition,
            PartitionLoadInfo partitionLoadInfo,
            ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>
        /// Same as the partition load above, but the rows come from a query run inside the
        /// warehouse rather than from memory.
        /// </summary>
        long PopulateTablePartition(
            ITableId table,
            QSelect selectQuery,
            StagingPartitionDefinition partitionDefinition,
            ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>Materializes row versioning for SCD2 history tables from a (select) query representing data (source) to compare to.</summary>
        /// <param name="historyTable">Name of history table to materialize.</param>
        /// <param name="schema">Schema of the history table and of data to compare to.</param>
        /// <param name="fromSql">Select query representing the data in the source table.</param>
        /// <param name="timestamp">Timestamp to use as the end date [exclusive] for existing but no longer included rows.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long MaterializeHistory(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Applies only changes to rows already present. Unlike MaterializeHistory it neither
        /// closes missing rows nor adds new ones.
        /// </summary>
        long MaterializeHistoryUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Fills values for columns newly added to an existing history table so that older row
        /// versions are not left empty.
        /// </summary>
        long BackfillHistory(ITableId historyTable, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Materializes change tracking for SCD1 tables from a (select) query representing data (source) to compare to.</summary>
        /// <remarks> Both the tracking table and the source data MUST both have the key columns defined in the same order and with the same type.</remarks>
        /// <param name="trackingTable">Name of the tracking table to compare to <paramref name="selectQuery"/>.</param>
        /// <param name="schema">The schema definition of both the resulting table and the tracking table being updated.</param>
        /// <param name="selectQuery">Select query representing the data in the source table.</param>
        /// <param name="timestamp">Timestamp to use as the timestamp value for new rows, and update current rows (unless they don't exist in select query, in which case they are deleted).</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long MaterializeChangeTrackingFull(ITableId trackingTable, HistoryTableSchema schema, QSelect selectQuery, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// Applies upserts from an updates table to the tracking table. Rows absent from the
        /// updates are left alone rather than deleted.
        /// </summary>
        long MaterializeChangeTrackingUpdates(ITableId trackingTable, HistoryTableSchema schema, ITableId updates, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Drops the object whatever its kind; use DropView or DropTable when the kind is known.
        /// </summary>
        void DropDatabaseObject(DatabaseObject databaseObject, CancellationToken cancellationToken);
        void DropView(ITableId view, CancellationToken cancellationToken);
        void DropTable(ITableId table, CancellationToken cancellationToken);

        /// <summary>Replaces one table with another, dropping the table being replaced, and renaming the replacement table to take it's place.</summary>
        /// <param name="toTable">Name of the table to drop.</param>
        /// <param name="fromTable">Name of the table to drop and rename.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        void ReplaceTable(ITableId toTable, ITableId fromTable, ILogger logger);

        /// <summary>Renames a table, and renames the history table (if it exists).</summary>
        /// <param name="toTable">Name of the table to rename to.</param>
        /// <param name="fromTable">Name of the table to rename.</param>
        /// <param name="logger">Logger to use to log messages from the invocation.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        void RenameTable(ITableId toTable, ITableId fromTable, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Tables and views are checked separately, so a view with the given name makes TableExists
        /// return false.
        /// </summary>
        bool TableExists(ITableId table, CancellationToken cancellationToken);
        bool ViewExists(ITableId table, CancellationToken cancellationToken);

        /// <summary>Executes a non-query instruction on a warehouse.</summary>
        /// <param name="sql">Instructions to execute against the warehouse.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long ExecuteNonQuery(IReadOnlyList<IModifySql> sql, CancellationToken cancellationToken);

        /// <summary>Executes a non-query instruction on a warehouse.</summary>
        /// <param name="sql">Instructions to execute against the warehouse.</param>
        /// <param name="logger">Logger to use for any applicable debug information.</param>
        /// <param name="queryMessageLogger">Logger to write generated queries to.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long ExecuteAndLogNonQuery(IReadOnlyList<IModifySql> sql, ILogger logger, IQueryMessageLogger queryMessageLogger, CancellationToken cancellationToken);

        /// <summary>Executes a query instruction on a warehouse, returning a single value.</summary>
        /// <remarks> Returns DBNull.Value if it is supposed to be literally NULL in the database.</remarks>
        /// <param name="sql">Instructions to execute against the warehouse.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        object ExecuteScalar(IQuerySql sql, CancellationToken cancellationToken);

        /// <summary>Executes a query instruction on a warehouse, returning a single value.</summary>
        /// <remarks> Returns DBNull.Value if it is supposed to be literally NULL in the database.</remarks>
        /// <param name="sql">Instructions to execute against the warehouse.</param>
        /// <param name="logger">Logger to use for any applicable debug information.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        object ExecuteScalar(IQuerySql sql, ILogger logger, CancellationToken cancellationToken);

        /// <summary>Executes a query instruction on a warehouse, returning a DataTable.</summary>
        /// <remarks> Returns the warehouse-native object (cannot be null, not even DBNull, if it is supposed to be literally NULL in the database).</remarks>
        /// <param name="query">Instructions to execute against the warehouse.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        IDataTable ExecuteTableQuery(IQuerySql query, CancellationToken cancellationToken);

        /// <summary>Retrieves the row count of a table in the warehouse.</summary>
        /// <param name="tableId">Id of table in the warehouse to get row count for.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        long? GetTableRowCount(ITableId tableId, CancellationToken cancellationToken);

        /// <summary>Retrieves the approximate row counts of a list of tables in the warehouse.</summary>
        /// <param name="tableIds">Ids of the tables in the warehouse to get row count for.</param>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        IReadOnlyDictionary<ITableId, long?> GetTableRowCounts(IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken);

        /// <summary>Gets the spaces used by tables in the warehouse.</summary>
        /// <param name="cancellationToken">Bubble up cancellation request from the caller.</param>
        IDictionary<NamedTableId, WarehouseSpaceUsed> GetSpaceUsedByTables(CancellationToken cancellationToken);

        /// <summary>
        /// Exposes the warehouse's internal schema information.
        /// </summary>
        IWarehouseSchemaInfo SchemaInfo { get; }
        /// <summary>
        /// The version stored in the warehouse. If it is below LatestWarehouseVersion, Upgrade is
        /// needed before the warehouse is used.
        /// </summary>
        Version LoadWarehouseVersion(CancellationToken cancellationToken);
        /// <summary>
        /// Call this only after Upgrade succeeds, or a half-upgraded warehouse will be recorded as
        /// current.
        /// </summary>
        void StoreWarehouseVersion(Version version);
        Version LatestWarehouseVersion { get; }
        /// <summary>
        /// True when the stored structure timestamp requires table structures to be rebuilt even if
        /// the model appears unchanged.
        /// </summary>
        bool ShouldForceStructureUpdate(CancellationToken cancellationToken);
        /// <summary>
        /// Records the model timestamp the structure was last built from. ClearStructureTimestamp
        /// removes it, which forces the next structure update.
        /// </summary>
        void StructureUpdated(DateTime modelTimestamp);
        void ClearStructureTimestamp(CancellationToken cancellationToken);
        /// <summary>
        /// Returns null when no structure update has been recorded, for example after
        /// ClearStructureTimestamp.
        /// </summary>
        DateTime? GetStructureUpdateModelTimestamp(CancellationToken cancellationToken);

        /// <summary>
        /// Migrates the warehouse's internal schema up to LatestWarehouseVersion.
        /// </summary>
        void Upgrade(ILogger logger);
        /// <summary>
        /// Reads the clock from the warehouse server itself, not the local machine, so timestamps
        /// written in history and tracking columns agree with one another.
        /// </summary>
        WarehouseTimeStamp GetCurrentTimestamp(CancellationToken cancellationToken);

        /// <summary>
        /// Returns free-form text for support diagnostics. It has no fixed format for parsing.
        /// </summary>
        string RetrieveDiagnosticInformation(CancellationToken cancellationToken);

        /// <summary>
        /// Brings the table's indexes in line with the given set.
        /// </summary>
        void UpdateIndexes(ITableId tableId, IEnumerable<WarehouseIndex> indexes, ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// Lists which views depend on which objects, so objects can be dropped or recreated in a
        /// workable order.
        /// </summary>
        IReadOnlyList<DatabaseViewReference> GetViewDependencies(CancellationToken cancellationToken);
        GarmeFen.Core.SizeInKilobytes GetAllocatedSpace(ILogger logger, CancellationToken cancellationToken);
        GarmeFen.Core.SizeInKilobytes GetStorageLimit(ILogger logger, CancellationToken cancellationToken);
        /// <summary>
        /// targetFreeSpacePercent is the share of free space to keep after shrinking, e.g. 10
        /// leaves about 10% of the files free.
        /// </summary>
        void ShrinkDatabase(int targetFreeSpacePercent, bool compactData, ILogger logger, CancellationToken cancellationToken);
    }
}
