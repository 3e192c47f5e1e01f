/*
 * Runs warehouse commands against Azure SQL Database by layering Azure-specific database lifecycle
 * and sizing on the shared SQL Server executor. Database creation, dropping, renaming and
 * diagnostics go through the injected Azure server executor unless the executor is limited to an
 * instance connection, where those steps are skipped or answered locally. Each data-writing
 * operation is wrapped in StartAutoIncreaseTask, which grows the database MAXSIZE once up front
 * and then every 15 seconds while the operation runs. If a bulk copy still hits the size quota,
 * the same resize logic decides whether to retry or to stop with a storage-limit error. All
 * resizes are serialised through one lock.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Serilog;
using IAllModelsLimitInfoManager = ObmeDor.Core.Warehouse.IWarehouseStorageLimitEnforcer;
using Serilog.Core;

using GarmeFen.Core;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.Warehouse.MsSqlServer;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.Warehouse.AzureSql
{
  internal class AzureSqlWarehouseCommandExecutor : MsSqlServerWarehouseCommandExecutorBase
  {
    private WarehouseDatabaseName _warehouseDatabaseName;
    private SupportsAutoIncreaseMaxSize _supportsAutoIncreaseMaxSize;
    private IAzureSqlServerCommandExecutor _azureSqlServerCommandExecutor;
    private readonly IWarehouseTableService _warehouseTableService;
    /// <summary>
    /// Shared by the synchronous resize and every background polling loop, so only one size check
    /// and ALTER DATABASE runs at a time per executor.
    /// </summary>
    private readonly object _autoIncreaseMaxSizeLock;
    private bool _isDisposed;
    private IIdentifierSqlGenerator identifierSqlGenerator;
    private IAllModelsLimitInfoManager allModelsLimitInfoManager;
    private ProvisionedAzureWarehouseSizeBufferGB _provisionedAzureWarehouseSizeBufferGb;
    private IAzureSqlWarehouseDefaultSizeCalculator _azureSqlWarehouseDefaultSizeCalculator;
    private IDelayer _delayer;
    /// <summary>
    /// When true, the executor only connects to an existing database: it never creates, drops or
    /// renames databases, emits no admin scripts and refuses native user creation.
    /// </summary>
    private bool _instanceConnectionOnly;

    internal AzureSqlWarehouseCommandExecutor(
      WarehouseDatabaseName warehouseDatabaseName, int bulkCopySize, IWarehouseSchemaInfo schemaInfo,
      IMsSqlServerQueryDataTypeNameGenerator dataTypeNameGenerator, SupportsAutoIncreaseMaxSize supportsAutoIncreaseMaxSize,
      Guid ownerId, IMsSqlServerSchemaDataTypeConverter schemaDataTypeConverter, IAzureSqlServerCommandExecutor azureSqlServerCommandExecutor,
      ObmeDor.Warehouse.MsSqlServer.Upgraders.ICompositeWarehouseUpgrader upgrader, ISqlServerCollationParser collationParser,
      IDatabaseQueryExecutor databaseQueryExecutor, IWarehouseTableService warehouseTableService, IWarehouseHistoryService historyService,
      IWarehouseIndexService indexService, IIdentifierSqlGenerator identifierSqlGenerator, SqlCommonModifySqlGenerator modifySqlGenerator,
      IAllModelsLimitInfoManager allModelsLimitInfoManager, ProvisionedAzureWarehouseSizeBufferGB provisionedAzureWarehouseSizeBufferGb,
      IAzureSqlWarehouseDefaultSizeCalculator azureSqlWarehouseDefaultSizeCalculator, IMsSqlBulkCopier bulkCopier, IDelayer delayer,
      ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.IRestResultTableIdProvider restResultTableIdProvider, WarehouseIdentifier warehouseIdentifier,
      bool instanceConnectionOnly)
        : base(bulkCopySize, schemaInfo, dataTypeNameGenerator, ownerId, schemaDataTypeConverter, upgrader, collationParser, databaseQueryExecutor,
            warehouseTableService, historyService, indexService, bulkCopier, modifySqlGenerator, restResultTableIdProvider, warehouseIdentifier)
    {
      (_warehouseDatabaseName, _supportsAutoIncreaseMaxSize, _azureSqlServerCommandExecutor, _warehouseTableService) =
        (warehouseDatabaseName, supportsAutoIncreaseMaxSize, azureSqlServerCommandExecutor, warehouseTableService);
      (this.identifierSqlGenerator, this.allModelsLimitInfoManager, _provisionedAzureWarehouseSizeBufferGb, _azureSqlWarehouseDefaultSizeCalculator) =
        (identifierSqlGenerator, allModelsLimitInfoManager, provisionedAzureWarehouseSizeBufferGb, azureSqlWarehouseDefaultSizeCalculator);
      (_delayer, _instanceConnectionOnly, _autoIncreaseMaxSizeLock) = (delayer, instanceConnectionOnly, new object());
    }

    public override string GetWarehouseInitializationScript(Collation collation)
    {
      // Each admin script becomes its own batch separated by GO lines; with an instance connection
      // the script list is empty and the result is an empty string.
      return GetAdminScripts(collation).Join(Environment.NewLine + "GO" + Environment.NewLine);
    }

    public override long MaterializeHistory(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
    {
      // The returned source lives for the whole base call, so size polling covers the full
      // materialisation and ends when the using block disposes it.
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.MaterializeHistory(historyTable, schema, fromSql, timestamp, logger, cancellationToken);
    }

    public override long MaterializeHistoryUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.MaterializeHistoryUpdates(historyTable, schema, fromSql, timestamp, logger, cancellationToken);
    }

    public override long BackfillHistory(ITableId historyTable, HistoryTableSchema schema, IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.BackfillHistory(historyTable, schema, newColumns, logger, cancellationToken);
    }

    public override long MaterializeChangeTrackingFull(ITableId trackingTable, HistoryTableSchema schema, QSelect selectQuery, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.MaterializeChangeTrackingFull(trackingTable, schema, selectQuery, timestamp, logger, cancellationToken);
    }

    public override long MaterializeChangeTrackingUpdates(ITableId trackingTable, HistoryTableSchema schema, ITableId updates, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.MaterializeChangeTrackingUpdates(trackingTable, schema, updates, timestamp, logger, cancellationToken);
    }

    public override Maybe<SqlUserName> CreateOrUpdateUser(IUser user, CancellationToken cancellationToken)
    {      
      //Native User are not allowed for Azure dedicated database instance through this mechanism as yet
      if (_instanceConnectionOnly)
        return Maybe.None<SqlUserName>();

      // Only SQL and Azure AD users produce a name; Windows users always yield None because Azure
      // SQL has no Windows logins.
      return user.Match(
      sqlUser => CreateNativeSqlUser(sqlUser, cancellationToken),
      windowsUser => Maybe.None<SqlUserName>(),
      azureUser =>
      {
        string userName = azureUser.UserName;

        // The name is bound twice: as a quoted identifier for CREATE USER, and as a string
        // parameter of up to 4000 characters for the existence check. Checking type 'E' (external
        // user) first makes repeated calls a no-op instead of a failure.
        ISqlQuery query = SqlQueryBuilder.Create(@"
IF NOT EXISTS(
    SELECT * FROM [sys].[database_principals] p
        WHERE p.name = @usernamestring
        AND p.type = N'E'
)
    BEGIN
        CREATE USER @username FROM EXTERNAL PROVIDER
    END")
                                         .WithIdentifier("username", azureUser.UserName)
                                         .WithStringParameter("usernamestring", azureUser.UserName, 4000)
                                         .Build();
        ExecuteNonQuery(query, cancellationToken);
        return new SqlUserName(userName);
      }
    );     
    }

    private IEnumerable<string> GetAdminScripts(Collation collation)
    {
      // Ends the sequence with no scripts, so the initialization script joins to an empty string.
      if (_instanceConnectionOnly)
                yield break;

      // The default size depends on whether auto-resizing is active, so the database can start at
      // whatever size the calculator picks for that mode.
      SizeInGigabytes defaultSize = _azureSqlWarehouseDefaultSizeCalculator.DefaultSize(CanAutoIncreaseMaxSize);

      yield return _azureSqlServerCommandExecutor.GetDatabaseCreationScript(_warehouseDatabaseName.Value, collation, defaultSize);
    }

    protected override void CreateDatabase(Collation collation)
    {
      // No database is created on an instance connection, but connections are still refreshed so
      // later commands use the existing database.
      if (_instanceConnectionOnly)
      {
        RefreshConnections();
        return;
      }

      SizeInGigabytes defaultSize = _azureSqlWarehouseDefaultSizeCalculator.DefaultSize(CanAutoIncreaseMaxSize);

      _azureSqlServerCommandExecutor.CreateDatabase(_warehouseDatabaseName.Value, collation, defaultSize);

      // The new database only exists after the create call, so connections opened before it must
      // be refreshed to point at it.
      RefreshConnections();
    }

    protected override bool ExtensionsAreDeployed(CancellationToken cancellationToken)
    {
        return AreTimeZoneFunctionsDeployed(cancellationToken);
    }

    protected override void CreateExtensionObjects(ILogger logger)
    {
      foreach (string script in GetExtensionDeploymentScripts())
        ExecuteNonQuery(script, logger, CancellationToken.None);
    }
    
    private static IEnumerable<string> GetExtensionDeploymentScripts()
    {
      return GetTimeZoneFunctionDeploymentScripts().Select(s => s.Script);
    }

    protected override void DropDatabaseIfRequired()
    {
      if (_instanceConnectionOnly)
        return;

      _azureSqlServerCommandExecutor.DropDatabase(_warehouseDatabaseName.Value);

      RefreshConnections();
    }

    protected override void RenameExistingDatabase(string newName)
    {
      if (_instanceConnectionOnly)
        return;

      _azureSqlServerCommandExecutor.RenameDatabase(_warehouseDatabaseName.Value, newName);
    }

    protected override bool DatabaseExists(CancellationToken cancellationToken)
    {
      // An instance connection is assumed to target an existing database, so the check is skipped
      // and true is returned.
      if (_instanceConnectionOnly)
        return true;

      return _azureSqlServerCommandExecutor.DatabaseExists(_warehouseDatabaseName.Value, cancellationToken);
    }

    protected override string GetDatabaseCollation(CancellationToken cancellationToken)
    {
      return GetDatabaseCollation(_warehouseDatabaseName.Value, cancellationToken);
    }

    public override bool TableExists(ITableId table, CancellationToken cancellationToken)
    {
      return _warehouseTableService.TableExists(table, cancellationToken);
    }

    protected override void BulkCopy(ITableId table, IDataTable rows, ILogger logger, CancellationToken cancellationToken)
    {
      try
      {
        using (StartAutoIncreaseTask(logger, cancellationToken))
        {
          base.BulkCopy(table, rows, logger, cancellationToken);
        }
      }
      catch (SqlException sqlException)
      {
        /* https://github.com/MicrosoftDocs/azure-docs/blob/master/articles/azure-sql/database/troubleshoot-common-errors-issues.md#40544---database-has-reached-its-size-quota */
        if (sqlException.Number == 40544 && CanAutoIncreaseMaxSize)
        {
          AutoIncreaseMaxSizeResult result = AutoIncreaseMaxSize(logger, cancellationToken);

          // ResizeNotRequired has no case, so it falls through to the rethrow below: a quota error
          // with enough headroom is reported as the original exception.
          switch (result)
          {
            case AutoIncreaseMaxSizeResult.Resized:
              // After a successful resize the original error is wrapped as retryable, so the
              // caller can run the bulk copy again against the larger limit.
              throw new RetryableWarehouseException(sqlException);
            case AutoIncreaseMaxSizeResult.LimitReached:
              throw new StorageLimitExcessivelyExceededException();
          }
        }

        // A bare throw keeps the original SqlException and its stack trace.
        throw;
      }
    }

    /// <summary>
    /// Returns the linked token source as the disposable handle, and the background loop watches
    /// its token. The loop stops once that token is cancelled, whether by the caller's token or
    /// through the returned source. Without auto-resizing, no work is started and the handle only
    /// wraps the caller's token.
    /// </summary>
    private IDisposable StartAutoIncreaseTask(ILogger logger, CancellationToken cancellationToken)
    {
      var autoCancellingLinkedTokenSource = new AutoCancellingLinkedTokenSource(cancellationToken);
      CancellationToken autoCancellingToken = autoCancellingLinkedTokenSource.Token;

      if (CanAutoIncreaseMaxSize)
      {
        // Resizes once before the operation starts, so the first 15 seconds of writes already have
        // headroom.
        AutoIncreaseMaxSizeSafe(logger, autoCancellingToken);

        // The task is not awaited: it runs beside the wrapped operation and its result is never
        // observed here.
        Task.Run(async () =>
        {
          while (!autoCancellingToken.IsCancellationRequested)
          {
            await _delayer.Delay(TimeSpan.FromSeconds(15), autoCancellingToken);
            // Cancellation can arrive during the delay, so it is checked again to avoid resizing
            // after the operation has finished.
            if (!autoCancellingToken.IsCancellationRequested)
              AutoIncreaseMaxSizeSafe(logger, autoCancellingToken);
          }
        }, autoCancellingToken);
      }

      return autoCancellingLinkedTokenSource;
    }

    private void AutoIncreaseMaxSizeSafe(ILogger logger, CancellationToken cancellationToken)
    {
      try
      {
        AutoIncreaseMaxSize(logger, cancellationToken);
      }
      catch (Exception e) when (!(e is ObjectDisposedException))
      {
        logger.Verbose(e, "Failed to auto increase database max size");
      }
    }

    /// <summary>
    /// Both the per-warehouse setting and the global switch must be on; if either is off, no resize
    /// is attempted and quota errors are simply rethrown.
    /// </summary>
    private bool CanAutoIncreaseMaxSize => _supportsAutoIncreaseMaxSize && CoreSwitch.AutoResizingAzureWarehouseDB.Enabled;

    private enum AutoIncreaseMaxSizeResult
    {
      LimitReached,
      Resized,
      ResizeNotRequired
    }

    /// <summary>
    /// Computes the target as current usage in GB plus 1 plus the provisioned buffer, and only
    /// resizes when the current limit is below it. Example: 10 GB used with a 2 GB buffer gives 13
    /// GB. A 12 GB limit is raised to 13 GB. A 20 GB limit returns ResizeNotRequired. If the
    /// licence check reports the owner's storage limit exceeded, it returns LimitReached without
    /// resizing.
    /// </summary>
    private AutoIncreaseMaxSizeResult AutoIncreaseMaxSize(ILogger logger, CancellationToken cancellationToken)
    {
      // Concurrent usage of ALTER and other SQL query leads to errors and deadlocks.
      // See https://scalegrid.io/blog/managing-transaction-log-concurrency-in-azure-sql-database/
      lock (_autoIncreaseMaxSizeLock)
      {
        // Logger.None keeps the repeated 15-second size queries out of the logs; only the decision
        // is logged, through innerLogger.
        SizeInMegabytes currentUsage = GetAllocatedSpace(Logger.None, cancellationToken).ToSizeInMegabytes();
        SizeInMegabytes currentLimit = GetStorageLimit(Logger.None, cancellationToken).ToSizeInMegabytes();

        var innerLogger = logger
                          .ForContext("CurrentUsage", currentUsage, true)
                          .ForContext("CurrentLimit", currentLimit, true);

        //Every time we increase the database size we keep the buffer size as separate constant buffer, on top of which we increase the size by 1.
        //This is how the forumla works
        //CurrentUsage(from database) + buffer size(constant value, for now)+ 1 (the extra gb increase that we add)
        SizeInGigabytes newLimit =
            new SizeInGigabytes(currentUsage.ToSizeInGigabytes() + 1 + _provisionedAzureWarehouseSizeBufferGb);

        if (currentLimit.ToSizeInGigabytes() < newLimit)
        {
          // The licence check uses the database's current usage against the owner's limit across
          // models, not the new limit being requested.
          bool storageLimitExceededByProcessingModel = allModelsLimitInfoManager.StorageLimitExceededByProcessingModel(OwnerId, currentUsage);
          if (!storageLimitExceededByProcessingModel)
          {
            innerLogger.Verbose("Increasing database size limit from {@CurrentLimit} to {@NewLimit}", currentLimit, newLimit);

            // MAXSIZE is built by interpolation with the database name quoted by the identifier
            // generator; newLimit's string form supplies the number before GB.
            string resizeSql = $"ALTER DATABASE {identifierSqlGenerator.GenerateSql(_warehouseDatabaseName.Value)} MODIFY (MAXSIZE = {newLimit} GB);";
            ExecuteNonQuery(resizeSql, Logger.None, cancellationToken);
            return AutoIncreaseMaxSizeResult.Resized;
          }

          innerLogger.Verbose("Total storage usage is reaching licensed warehouse storage limit. Cannot increase the database size limit.");
          return AutoIncreaseMaxSizeResult.LimitReached;
        }

        innerLogger.Verbose("Database size limit is sufficient. No need to increase the limit.");
        return AutoIncreaseMaxSizeResult.ResizeNotRequired;
      }
    }

    public override string RetrieveDiagnosticInformation(CancellationToken cancellationToken)
    {
      // On an instance connection, diagnostics are read from master through the base executor
      // instead of from the Azure server executor.
      return _instanceConnectionOnly ? RetrieveDiagnosticInformation("master", cancellationToken) : _azureSqlServerCommandExecutor.RetrieveDiagnosticInformation(_warehouseDatabaseName.Value, cancellationToken);
    }

    /// <summary>
    /// sys.database_files reports size in 8 KB pages, so multiplying by 8 yields kilobytes. For
    /// example, 1280 pages gives 10240 KB. Only data (ROWS) files are summed, so log files are not
    /// counted. The cast to BIGINT keeps the sum from overflowing int.
    /// </summary>
    internal const string GetAllocatedSpaceQuery = @"SELECT SUM(CAST(size as BIGINT)) * 8
    FROM sys.database_files
    GROUP BY type_desc
    HAVING type_desc = 'ROWS'";
    /// <summary>
    /// Returns the current database's maximum size in bytes, which GetStorageLimit converts to
    /// kilobytes.
    /// </summary>
    internal const string GetStorageLimitQuery = @"SELECT DATABASEPROPERTYEX(DB_NAME(), 'MaxSizeInBytes');";

    public override void UpdateIndexes(ITableId tableId, IEnumerable<WarehouseIndex> indexes, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        base.UpdateIndexes(tableId, indexes, logger, cancellationToken);
    }

    public override long IncrementalAdd(ITableId table, ITableId adds, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.IncrementalAdd(table, adds, tableSchema, timestamp, logger, cancellationToken);
    }

    public override long IncrementalMerge(ITableId table, ITableId updates, WarehouseTableSchema tableSchema, WarehouseTimeStamp timestamp, ILogger logger, HashSet<ColumnId> columnsToExcludeFromTimestamp, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.IncrementalMerge(table, updates, tableSchema, timestamp, logger, columnsToExcludeFromTimestamp, cancellationToken);
    }

    protected override long InsertIntoTable(ITableId tableName, QSelect selectQuery, bool truncate, ILogger logger, CancellationToken cancellationToken)
    {
      using (StartAutoIncreaseTask(logger, cancellationToken))
        return base.InsertIntoTable(tableName, selectQuery, truncate, logger, cancellationToken);
    }

    public override SizeInKilobytes GetStorageLimit(ILogger logger, CancellationToken cancellationToken)
    {
      // Integer division truncates: 2147483648 bytes becomes 2097152 KB, and any remainder under
      // 1024 bytes is dropped.
      const int bytesInKilobyte = 1024;
      long storageLimitInBytes = DatabaseExecutor.ExecuteScalar<long>(GetStorageLimitQuery, logger, cancellationToken);
      return new SizeInKilobytes(storageLimitInBytes / bytesInKilobyte);
    }

    public override SizeInKilobytes GetAllocatedSpace(ILogger logger, CancellationToken cancellationToken)
    {
      long allocatedSpace = DatabaseExecutor.ExecuteScalar<long>(GetAllocatedSpaceQuery, logger, cancellationToken);
      // The query already returns kilobytes, so no conversion is needed, unlike GetStorageLimit.
      return new SizeInKilobytes(allocatedSpace);
    }

    public override void ShrinkDatabase(int targetFreeSpacePercent, bool compactData, ILogger logger, CancellationToken cancellationToken)
    {
      logger.ForContext("TargetFreeSpacePercent", targetFreeSpacePercent)
            .ForContext("CompactData", compactData)
            .Debug("Shrinking database");

      // The shrink SQL is generated without deadlock handling, so a deadlock surfaces as an
      // ordinary SQL error.
      string query = GenerateShrinkDatabaseSql(identifierSqlGenerator.GenerateSql(_warehouseDatabaseName.Value), targetFreeSpacePercent, compactData, handleDeadlock: false);
      ExecuteNonQuery(query, logger, cancellationToken);
    }

    public override void Dispose()
    {
      // The flag makes Dispose idempotent, so a second call does not dispose the base or the Azure
      // server executor again.
      if (_isDisposed)
        return;

      _isDisposed = true;

      base.Dispose();
      // The Azure server executor is passed in but disposed here, so it must not be shared with
      // another owner that also disposes it.
      _azureSqlServerCommandExecutor.Dispose();
    }
  }
}
