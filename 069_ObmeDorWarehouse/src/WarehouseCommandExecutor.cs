/*
 * Abstract base for a SQL warehouse database: it creates, initializes, takes over, renames and
 * drops the warehouse, and offers table, view, relationship, incremental-load, bulk-load and
 * preview operations, while subclasses supply the dialect-specific SQL and existence checks.
 * Ownership is kept as (SchemaName, OwnerId) rows in a schemas table, and the lifecycle methods
 * check DatabaseExists and those rows before they change anything. Settings such as the current
 * version and the force-structure-update flag are name/value rows in a properties table written at
 * the end of initialization. Modification objects become SQL through one shared generator, are
 * wrapped in a transaction when more than one is sent together, and run through the query
 * executor. Every preview table id carries one lazily created instance Guid, and Dispose drops
 * that instance's objects before disposing the executor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using Serilog;
using GarmeFen.Core;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.PublishedHistoryTables;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Primitives;
using Pelvazo.Text;
using Pelvazo.Utilities;
using DataTable = ObmeDor.Core.Relational.DataTable;

namespace ObmeDor.Warehouse
{
    /// <summary>
    /// Each instance is bound to a single OwnerId and, once any preview id is requested, a single
    /// preview instance Guid for its whole lifetime; the abstract members are the dialect hooks the
    /// shared logic below calls into.
    /// </summary>
    public abstract class
        WarehouseCommandExecutor : IWarehouseCommandExecutor, IPreviewTempTableIdProvider, IWarehouseSecurityService, IDisposable
    {
        /// <summary>
        /// Turns IModifySql objects into SQL text in GenerateNonQuery; its QueryGenerator also
        /// becomes SqlQueryGenerator, so queries and modifications are rendered by one generator.
        /// </summary>
        private SqlCommonModifySqlGenerator _modifySqlGenerator;
        /// <summary>
        /// Does the actual table create, alter and drop; DropTable calls it only after both
        /// existence checks pass.
        /// </summary>
        private IWarehouseTableService _warehouseTableService;
        /// <summary>
        /// Used only to build the physical name of preview REST result tables.
        /// </summary>
        private IRestResultTableIdProvider _restResultTableIdProvider;
        private WarehouseIdentifier _warehouseIdentifier;
        /// <summary>
        /// Every foreign key name built by GenerateConstraintName starts with this text.
        /// </summary>
        private const string PelvazoConstraintPrefix = "Pelvazo_FK";
        /// <summary>
        /// Preferred location of the ownership table; GetSchemasTable falls back to the Staging
        /// name when this one is missing.
        /// </summary>
        private static readonly PelvazoTableId PelvazoSchemasTable = new PelvazoTableId("Schemas");
        /// <summary>
        /// Column names shared by the create, read and write paths of the ownership table, so all
        /// three must change together.
        /// </summary>
        private const string SchemaNameColumn = "SchemaName";
        private const string OwnerIdColumn = "OwnerId";

        /// <summary>
        /// Written into and matched against the OwnerId column in its Guid.ToString() form, which
        /// makes schemas held by another owner visible as occupied.
        /// </summary>
        protected Guid OwnerId { get; }
        /// <summary>
        /// Kept for subclasses; no member shown here reads it.
        /// </summary>
        protected IDatabaseColumnWarehouseSchemaBuilder DatabaseColumnWarehouseSchemaBuilder { get; }

        /// <summary>
        /// Feeds the column comparer, both inside _tableSchemaComparer and in
        /// SchemaContainsColumnsEquivalentForData.
        /// </summary>
        [UsedImplicitly("Tests via reflection")]
        private readonly IDataTypeNameGenerator _dataTypeNameGenerator;

        /// <summary>
        /// Resolves table ids before schema lookups and constraint naming, so aliases of one table
        /// give the same result.
        /// </summary>
        public IWarehouseSchemaInfo SchemaInfo { get; }

        /// <summary>
        /// Every statement goes through this executor; Dispose disposes it after dropping preview
        /// objects.
        /// </summary>
        protected readonly IDatabaseQueryExecutor DatabaseExecutor;

        /// <summary>
        /// Decides in ModifyTableIfRequired whether an existing table already matches the wanted
        /// schema, in which case no SQL is run.
        /// </summary>
        private readonly IWarehouseTableSchemaComparer _tableSchemaComparer;

        /// <summary>
        /// The Guid exists only after a preview id is first requested; Dispose uses IsValueCreated
        /// to skip preview cleanup when none was ever handed out.
        /// </summary>
        private readonly Lazy<Guid> _previewInstanceId;

        /// <summary>
        /// Only stores collaborators and builds derived state; no database call happens here.
        /// </summary>
        protected WarehouseCommandExecutor(IWarehouseSchemaInfo schemaInfo,
            IDataTypeNameGenerator dataTypeNameGenerator, SqlCommonModifySqlGenerator modifySqlGenerator,
            IDatabaseColumnWarehouseSchemaBuilder databaseColumnWarehouseSchemaBuilder,
            IDatabaseQueryExecutor databaseExecutor, Guid ownerId, IWarehouseTableService warehouseTableService,
            IRestResultTableIdProvider restResultTableIdProvider, WarehouseIdentifier warehouseIdentifier)
        {
            _modifySqlGenerator = modifySqlGenerator;
            _warehouseTableService = warehouseTableService;
            _restResultTableIdProvider = restResultTableIdProvider;
            _warehouseIdentifier = warehouseIdentifier;
            OwnerId = ownerId;
            _dataTypeNameGenerator = dataTypeNameGenerator;
            DatabaseColumnWarehouseSchemaBuilder = databaseColumnWarehouseSchemaBuilder;
            DatabaseExecutor = databaseExecutor;
            // Built from the same name generator as SchemaContainsColumnsEquivalentForData, so
            // both decide column equivalence the same way.
            _tableSchemaComparer = new WarehouseTableSchemaComparer(new WarehouseColumnComparer(dataTypeNameGenerator));
            // Passing Guid.NewGuid as the factory means one fresh Guid per executor, created on
            // first access rather than at construction.
            _previewInstanceId = new Lazy<Guid>(Guid.NewGuid);

            SchemaInfo = schemaInfo;
            // The same 100-character string type is used in the properties table definition and in
            // every literal that reads or writes it, so the two stay matched.
            _propertyNameDataType = new SqlStringDataType(100);
            _propertyValueDataType = new SqlStringDataType(100);
            // Taken from the modify generator so SELECT text and DML text share one quoting and
            // naming scheme.
            SqlQueryGenerator = _modifySqlGenerator.QueryGenerator;
        }

        /// <summary>
        /// Row counts and space figures come from dialect-specific catalog queries supplied by
        /// subclasses.
        /// </summary>
        public abstract long? GetTableRowCount(ITableId tableId, CancellationToken cancellationToken);

        public abstract IReadOnlyDictionary<ITableId, long?> GetTableRowCounts(IReadOnlyCollection<ITableId> tableIds,
            CancellationToken cancellationToken);

        public abstract IDictionary<NamedTableId, WarehouseSpaceUsed> GetSpaceUsedByTables(CancellationToken cancellationToken);

        /// <summary>
        /// Claims an existing database for this owner without asking who holds it now: missing
        /// schemas are created, a schemas table is ensured and the owner row of every expected
        /// schema is rewritten. Returns quietly when no database exists.
        /// </summary>
        public void TakeOwnershipOfWarehouse()
        {
            if (!DatabaseExists(CancellationToken.None))
            {
                return;
            }

            var existingSchemas = GetSchemas(CancellationToken.None);

            // Runs only when at least one expected schema is absent, but CreateSchemas then issues
            // the create query for every name in Schemas.
            if (!Schemas.All(existingSchemas.Contains))
            {
                CreateSchemas();
            }

            // Looks under both table names; when neither exists the table is created under the
            // Pelvazo name.
            if (GetSchemasTable(CancellationToken.None) == null)
            {
                CreatePelvazoSchemasTable();
            }

            // Each call deletes whatever row the schema had and inserts one naming this owner,
            // which is the row HasSchemaOwnership later looks for.
            foreach (string schema in Schemas)
            {
                MarkSchemaAsPelvazoCreatedForThisOwner(schema);
            }
        }

        /// <summary>
        /// Creates the database when needed and then initializes it; if anything throws, only a
        /// database that this call itself created is torn down, and the original exception is
        /// rethrown.
        /// </summary>
        public void CreateWarehouse([NotNull] Collation collation)
        {
            if (collation == null)
            {
                throw new ArgumentNullException(nameof(collation));
            }

            // Captured before any creation so the catch block can tell a new database from one
            // that already existed.
            bool wasKnownDatabaseCreated = DatabaseExists(CancellationToken.None);
            try
            {
                if (!wasKnownDatabaseCreated)
                {
                    CreateDatabase(collation);
                }

                InitializeWarehouse();
            }
            catch (Exception)
            {
                // A database that existed before the call keeps its content on failure; only a
                // freshly created one is removed.
                if (!wasKnownDatabaseCreated)
                {
                    TryDropSchemasAndDatabase();
                }

                // A bare throw keeps the original stack trace; cleanup errors are filtered in
                // TryDropSchemasAndDatabase so this exception is the one that surfaces.
                throw;
            }
        }

        /// <summary>
        /// Leaves the warehouse unchanged in two cases: another owner holds the schemas, or a
        /// stored version is lower than LatestWarehouseVersion. Example: stored 2.0 with latest 3.1
        /// returns at once; no stored version, or 3.1 with latest 3.1, proceeds to build schemas,
        /// repository tables, extension objects and properties in that order.
        /// </summary>
        private void InitializeWarehouse()
        {
            if (GetWarehouseOwnershipStatus(CancellationToken.None) == WarehouseOwnershipStatus.Occupied)
            {
                return;
            }

            // Null when there is no properties table or no CurrentVersion row, which lets a brand
            // new database pass the check below.
            var version = LoadWarehouseVersion(CancellationToken.None);
            if (version != null && version < LatestWarehouseVersion)
            {
                return;
            }

            CreateSchemas();
            CreateRepositories();
            CreateExtensionObjects(Log.Logger);
            SetWarehouseProperties();
        }

        /// <summary>
        /// Cleanup after a failed creation: exceptions from dropping are swallowed unless their
        /// AlwaysThrow extension returns true, so the creation error rethrown by the caller is
        /// normally the one reported.
        /// </summary>
        private void TryDropSchemasAndDatabase()
        {
            try
            {
                DropSchemasAndDatabase();
            }
            catch (Exception failedTransactionException)
            {
                if (failedTransactionException.AlwaysThrow())
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Existing repository tables go through the compare-and-modify path instead of a second
        /// create, so initialization can run again over a warehouse that already has them.
        /// </summary>
        private void CreateRepositories()
        {
            foreach (RepositoryTable repo in GetRepositoryTables())
            {
                CreateOrRecreateTable(repo.TableId, repo.TableSchema, Log.Logger, CancellationToken.None);
            }
        }

        /// <summary>
        /// The fixed list of seventeen repository tables; RepositoriesAreCreated compares the
        /// existing count against this sequence's length, so adding an entry here changes what
        /// counts as an initialized warehouse. Being an iterator, it builds new RepositoryTable
        /// records on every enumeration.
        /// </summary>
        private static IEnumerable<RepositoryTable> GetRepositoryTables()
        {
            yield return new RepositoryTable(WarehouseTableMigrationHistorySchema.TableId,
                WarehouseTableMigrationHistorySchema.TableSchema);

            yield return new RepositoryTable(PreviewTablesRepositorySchema.TableId,
                PreviewTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(SourceLoadRepositorySchema.TableId,
                SourceLoadRepositorySchema.TableSchema);

            yield return new RepositoryTable(WarehouseIncrementalLoadTimestampRepositorySchema.TableId,
                WarehouseIncrementalLoadTimestampRepositorySchema.TableSchema);

            yield return new RepositoryTable(PipelinePublishedWarehouseTablesRepositorySchema.TableId,
                PipelinePublishedWarehouseTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PipelinePublishedViewRepositorySchema.TableId,
                PipelinePublishedViewRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedStagingTablesRepositorySchema.TableId,
                PublishedStagingTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedModelRolesRepositorySchema.TableId,
                PublishedModelRolesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedHistoryTablesRepositorySchema.TableId,
                PublishedHistoryTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(ODataModelRoleMappingRepositorySchema.TableId,
                ODataModelRoleMappingRepositorySchema.TableSchema);

            yield return new RepositoryTable(ODataWarehouseSchemaRepositorySchema.TableId,
                ODataWarehouseSchemaRepositorySchema.TableSchema);

            yield return new RepositoryTable(WarehouseProcessTimestampsRepositorySchema.TableId,
                WarehouseProcessTimestampsRepositorySchema.TableSchema);

            yield return new RepositoryTable(SnapshotIndexSchema.TableId, SnapshotIndexSchema.TableSchema);


            yield return new RepositoryTable(PublishedRestTablesRepositorySchema.TableId,
                PublishedRestTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedForecastingTablesRepositorySchema.TableId,
                PublishedForecastingTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedWarehouseIncrementalTablesRepositorySchema.TableId,
                PublishedWarehouseIncrementalTablesRepositorySchema.TableSchema);

            yield return new RepositoryTable(PublishedStagingIncrementalTablesRepositorySchema.TableId,
                PublishedStagingIncrementalTablesRepositorySchema.TableSchema);
        }

        /// <summary>
        /// False when no database exists; otherwise every expected schema, the extension objects
        /// and all repository tables must be present.
        /// </summary>
        public bool IsWarehouseInitialized(CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken))
            {
                return false;
            }

            var existingSchemas = GetSchemas(cancellationToken);
            return IsWarehouseInitialized(existingSchemas, cancellationToken);
        }

        /// <summary>
        /// &amp;&amp; short-circuits, so the extension and repository queries run only after every
        /// expected schema is found.
        /// </summary>
        private bool IsWarehouseInitialized(HashSet<string> existingSchemas, CancellationToken cancellationToken)
        {
            return Schemas.All(existingSchemas.Contains) && ExtensionsAreDeployed(cancellationToken) &&
                   RepositoriesAreCreated(cancellationToken);
        }

        /// <summary>
        /// The subclass query must return how many of the listed tables exist. Example: with 17
        /// repository tables, a result of 16 gives false. The (long) cast unboxes the scalar, so
        /// the query has to produce a boxed Int64; an Int32 result would raise
        /// InvalidCastException.
        /// </summary>
        private bool RepositoriesAreCreated(CancellationToken cancellationToken)
        {
            string query = CreateTablesExistQuery(GetRepositoryTables().Select(r => r.TableId));
            return (long)ExecuteScalar(new QTextQuery(query), cancellationToken) == GetRepositoryTables().Count();
        }

        /// <summary>
        /// The expected schema names; every ownership and initialization check is taken over this
        /// set.
        /// </summary>
        protected abstract IEnumerable<string> Schemas { get; }
        protected abstract string CreateTablesExistQuery(IEnumerable<ITableId> tables);
        protected abstract void CreateExtensionObjects(ILogger logger);

        public abstract long MaterializeHistory(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql,
            WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        public abstract long MaterializeHistoryUpdates(ITableId historyTable, HistoryTableSchema schema, QSelect fromSql,
            WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        public abstract long BackfillHistory(ITableId historyTable, HistoryTableSchema schema,
            IEnumerable<WarehouseTableColumn> newColumns, ILogger logger, CancellationToken cancellationToken);

        public abstract long MaterializeChangeTrackingFull(ITableId trackingTable, HistoryTableSchema schema,
            QSelect selectQuery, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken);

        public abstract long MaterializeChangeTrackingUpdates(ITableId trackingTable, HistoryTableSchema schema,
            ITableId updates, WarehouseTimeStamp timestamp, ILogger logger, CancellationToken token);

        /// <summary>
        /// Database-level primitives for the lifecycle methods; DatabaseExists gates nearly every
        /// public call so they degrade to no-ops or defaults when the database is absent.
        /// </summary>
        protected abstract void CreateDatabase(Collation collation);
        protected abstract void RenameExistingDatabase(string newName);
        protected abstract void DropDatabaseIfRequired();
        protected abstract bool DatabaseExists(CancellationToken cancellationToken);
        protected abstract bool UserTableExists(CancellationToken cancellationToken);

        public abstract void Upgrade(ILogger logger);

        public abstract Version LatestWarehouseVersion { get; }

        public abstract string RetrieveDiagnosticInformation(CancellationToken cancellationToken);

        public abstract void UpdateIndexes(ITableId tableId, IEnumerable<WarehouseIndex> indexes, ILogger logger,
            CancellationToken cancellationToken);

        public abstract IReadOnlyList<DatabaseViewReference> GetViewDependencies(CancellationToken cancellationToken);

        public abstract SizeInKilobytes GetStorageLimit(ILogger logger, CancellationToken cancellationToken);

        public abstract WarehouseTableSchema GetWarehouseTableSchema(ITableId tableId, CancellationToken cancellationToken);

        public abstract IReadOnlyDictionary<ITableId, Maybe<WarehouseTableSchema>> GetWarehouseTableSchemas(
            IReadOnlyCollection<ITableId> tableIds, CancellationToken cancellationToken);

        public abstract bool ViewExists(ITableId table, CancellationToken cancellationToken);
        public abstract bool TableExists(ITableId table, CancellationToken cancellationToken);

        /// <summary>
        /// Renames only when the database exists and no expected schema is held by another owner;
        /// otherwise it returns without error.
        /// </summary>
        public void RenameWarehouse(string name)
        {
            if (!DatabaseExists(CancellationToken.None) ||
                !HasSchemaOwnership(GetSchemas(CancellationToken.None), CancellationToken.None))
            {
                return;
            }

            RenameExistingDatabase(name);
        }

        /// <summary>
        /// Same guard as RenameWarehouse, so a database that another owner holds, or that has no
        /// ownership table, is never dropped through this method.
        /// </summary>
        public void DropWarehouse()
        {
            if (!DatabaseExists(CancellationToken.None) ||
                !HasSchemaOwnership(GetSchemas(CancellationToken.None), CancellationToken.None))
            {
                return;
            }

            DropSchemasAndDatabase();
        }

        /// <summary>
        /// Drops every expected schema first and then leaves the subclass to decide whether the
        /// database itself must go.
        /// </summary>
        private void DropSchemasAndDatabase()
        {
            foreach (string schema in Schemas)
            {
                ExecuteNonQuery(DropSchemaQuery(schema), Log.Logger, CancellationToken.None);
            }

            DropDatabaseIfRequired();
        }

        public WarehouseIdentifier WarehouseIdentifier => _warehouseIdentifier;

        /// <summary>
        /// Decision tree: no database gives CanOwn; none of the expected schemas present gives
        /// HasExternalData when a user table exists, else CanOwn; some present but one held by
        /// another owner, or no ownership table at all, gives Occupied; otherwise CanOwn.
        /// </summary>
        public WarehouseOwnershipStatus GetWarehouseOwnershipStatus(CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken))
            {
                return WarehouseOwnershipStatus.CanOwn;
            }

            // Fetched once and passed on so the ownership test does not query the schema list a
            // second time.
            var existingSchemas = GetSchemas(cancellationToken);
            if (Schemas.None(existingSchemas.Contains))
            {
                if (UserTableExists(cancellationToken))
                {
                    return WarehouseOwnershipStatus.HasExternalData;
                }

                return WarehouseOwnershipStatus.CanOwn;
            }

            if (!HasSchemaOwnership(existingSchemas, cancellationToken))
            {
                return WarehouseOwnershipStatus.Occupied;
            }

            return WarehouseOwnershipStatus.CanOwn;
        }

        /// <summary>
        /// Walks the same tree as GetWarehouseOwnershipStatus and, in the ownable cases, adds
        /// whether the warehouse is initialized and its stored version. The Unchecked loader is
        /// used because database existence was confirmed at the top.
        /// </summary>
        public WarehouseStatus GetWarehouseStatus(CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken))
            {
                return new WarehouseStatus(WarehouseOwnershipStatus.CanOwn, false, null);
            }

            var existingSchemas = GetSchemas(cancellationToken);
            if (Schemas.None(existingSchemas.Contains))
            {
                if (!UserTableExists(cancellationToken))
                {
                    return new WarehouseStatus(WarehouseOwnershipStatus.CanOwn,
                        IsWarehouseInitialized(existingSchemas, cancellationToken),
                        UncheckedLoadWarehouseVersion(cancellationToken));
                }

                // The external-data and occupied outcomes use shared status values that carry no
                // version or initialization detail.
                return WarehouseStatus.HasExternalData;
            }

            if (!HasSchemaOwnership(existingSchemas, cancellationToken))
            {
                return WarehouseStatus.Occupied;
            }

            return new WarehouseStatus(WarehouseOwnershipStatus.CanOwn,
                IsWarehouseInitialized(existingSchemas, cancellationToken),
                UncheckedLoadWarehouseVersion(cancellationToken));
        }

        /// <summary>
        /// True when no expected schema is both present and recorded for a different owner.
        /// Example: Schemas {A, B}, existing {A}; rows naming this owner for {A} gives true, rows
        /// for {B} only gives false. A missing ownership table gives false.
        /// </summary>
        private bool HasSchemaOwnership(HashSet<string> existingSchemas, CancellationToken cancellationToken)
        {
            var schemaTable = GetSchemasTable(cancellationToken);
            if (schemaTable == null)
            {
                return false;
            }

            var schemasForThisOwner = GetSchemasForCurrentOwner(schemaTable, cancellationToken);
            return Schemas.None(s => existingSchemas.Contains(s) && !schemasForThisOwner.Contains(s));
        }

        private ITableId GetSchemasTable(CancellationToken cancellationToken)
        {
            // The Pelvazo table is preferred and Staging.Pelvazo_Schemas is the fallback. Returns
            // null when neither exists.
            return new ITableId[] { PelvazoSchemasTable, new NamedTableId("Staging", "Pelvazo_Schemas") }
                .FirstOrDefault(t => TableExists(t, cancellationToken));
        }

        /// <summary>
        /// Creates every expected schema in order, each followed by its ownership row.
        /// </summary>
        private void CreateSchemas()
        {
            foreach (string schema in Schemas)
            {
                CreateSchema(schema);
            }
        }

        /// <summary>
        /// Drops the tables and views tied to this instance's preview Guid, then any older preview
        /// views the subclass reports, each through DropDatabaseObject.
        /// </summary>
        private void DropPreviewInstance(Guid previewInstanceId, CancellationToken cancellationToken)
        {
            var tables = GetPreviewTablesAndViews(previewInstanceId, cancellationToken);
            foreach (var table in tables)
            {
                DropDatabaseObject(table, cancellationToken);
            }

            foreach (var table in GetOldPreviewViews(cancellationToken))
            {
                DropDatabaseObject(table, cancellationToken);
            }
        }

        protected abstract IEnumerable<DatabaseObject> GetOldPreviewViews(CancellationToken cancellationToken);
        protected abstract IEnumerable<DatabaseObject> GetPreviewTablesAndViews(Guid previewInstanceId, CancellationToken cancellationToken);

        /// <summary>
        /// Tables go through DropTable with its existence guard, views through the subclass
        /// DropView; any other object type raises ArgumentOutOfRangeException.
        /// </summary>
        public void DropDatabaseObject(DatabaseObject databaseObject, CancellationToken cancellationToken)
        {
            switch (databaseObject.TableType)
            {
                case TableType.Table:
                    DropTable(databaseObject.TableId, cancellationToken);
                    break;
                case TableType.View:
                    DropView(databaseObject.TableId, cancellationToken);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(databaseObject));
            }
        }

        /// <summary>
        /// Ensures the ownership table and records this owner straight after creating the schema,
        /// rather than after all schemas exist.
        /// </summary>
        private void CreateSchema(string schema)
        {
            ExecuteNonQuery(CreateSchemaQuery(schema), Log.Logger, CancellationToken.None);
            // Runs for every schema; after the first call the table exists and
            // CreateOrRecreateTable only compares its schema.
            CreatePelvazoSchemasTable();
            MarkSchemaAsPelvazoCreatedForThisOwner(schema);
        }

        protected abstract string CreateSchemaQuery(string schema);
        protected abstract string DropSchemaQuery(string schema);

        /// <summary>
        /// BinarySort collation makes equality on both columns case-sensitive, which is why the
        /// stored owner text and the queried owner text both come from
        /// OwnerIdInFormatToStoreInDatabase. A Guid in its default string form is 36 characters,
        /// within the 50 allowed for OwnerId.
        /// </summary>
        private void CreatePelvazoSchemasTable()
        {
            var tableSchema = new WarehouseTableSchema(new[]
            {
                new WarehouseTableColumn(SchemaNameColumn, new SqlStringDataType(200), Collation.BinarySort),
                new WarehouseTableColumn(OwnerIdColumn, new SqlStringDataType(50), Collation.BinarySort)
            });
            CreateOrRecreateTable(PelvazoSchemasTable, tableSchema, Log.Logger, CancellationToken.None);
        }

        /// <summary>
        /// Reads the SchemaName column of rows whose OwnerId equals this owner, from whichever
        /// ownership table GetSchemasTable found, and returns the names as a set.
        /// </summary>
        private HashSet<string> GetSchemasForCurrentOwner(ITableId schemaTableToUse, CancellationToken cancellationToken)
        {
            var fromTable = new QTable(schemaTableToUse);
            var query = new QSelect(fromTable);
            query.AddColumn(new QColumn(SchemaNameColumn) { Table = fromTable });
            // The owner is matched by its Guid string, which is what
            // MarkSchemaAsPelvazoCreatedForThisOwner stores. The two formats must stay the same.
            query.AddConstraint(new QTwoExpressionConstraint(new QColumn(OwnerIdColumn), ConstraintOperator.Equals,
                new QLiteral(SqlStringDataType.Max, OwnerIdInFormatToStoreInDatabase())));

            return ExecuteTableQuery(query, Log.Logger, cancellationToken).Rows.Select(r => (string)r[0])
                .ToHashSet();
        }

        /// <summary>
        /// Guid.ToString() with no format gives 32 lowercase hex digits with four hyphens, 36
        /// characters in all.
        /// </summary>
        private string OwnerIdInFormatToStoreInDatabase()
        {
            return OwnerId.ToString();
        }

        /// <summary>
        /// Callers make sure a schemas table exists first. The delete removes the schema's row for
        /// any owner, so afterwards exactly one row names this schema and this owner. Delete and
        /// insert are sent as two separate single statements, each rendered without a transaction
        /// wrapper.
        /// </summary>
        private void MarkSchemaAsPelvazoCreatedForThisOwner(string schema)
        {
            var schemasTable = GetSchemasTable(CancellationToken.None);
            var ownerId = OwnerIdInFormatToStoreInDatabase();
            var deleteQuery = new QDelete(schemasTable);
            deleteQuery.AddConstraint(new QTwoExpressionConstraint(new QColumn(SchemaNameColumn),
                ConstraintOperator.Equals, new QLiteral(new SqlStringDataType(schema.Length), schema)));
            ExecuteNonQuery(deleteQuery, CancellationToken.None);

            var insertQuery = new QInsert(schemasTable);
            insertQuery.AddColumnValuePair(new QColumn(SchemaNameColumn), new QLiteral(new SqlStringDataType(schema.Length), schema));
            insertQuery.AddColumnValuePair(new QColumn(OwnerIdColumn), new QLiteral(new SqlStringDataType(ownerId.Length), ownerId));
            ExecuteNonQuery(insertQuery, CancellationToken.None);
        }

        /// <summary>
        /// A new properties table gets OriginalVersion and CurrentVersion both set to the latest
        /// version; an existing one keeps its OriginalVersion and only has CurrentVersion updated.
        /// In both cases the force flag is then set to "true", so ShouldForceStructureUpdate
        /// returns true until StructureUpdated clears it.
        /// </summary>
        private void SetWarehouseProperties()
        {
            if (!PropertiesTableExists(CancellationToken.None))
            {
                CreatePropertiesTable();
                SetInitialWarehouseVersion();
            }
            else
            {
                StoreWarehouseVersion(LatestWarehouseVersion);
            }

            InsertOrUpdateProperty(ForceStructureUpdateProperty, "true", CancellationToken.None);
        }

        /// <summary>
        /// Either table name counts as existing.
        /// </summary>
        private bool PropertiesTableExists(CancellationToken cancellationToken)
        {
            return GetPropertiesTable(cancellationToken) != null;
        }

        private const string PropertyNameColumn = "PropertyName";
        private const string PropertyValueColumn = "PropertyValue";
        private readonly SqlDataType _propertyNameDataType;
        private readonly SqlDataType _propertyValueDataType;

        /// <summary>
        /// Uses plain CreateTable rather than create-or-recreate because it is only reached when no
        /// properties table exists under either name; it is created under the Pelvazo name.
        /// </summary>
        private void CreatePropertiesTable()
        {
            var tableSchema = new WarehouseTableSchema(new[]
            {
                new WarehouseTableColumn(PropertyNameColumn, _propertyNameDataType, Collation.BinarySort),
                new WarehouseTableColumn(PropertyValueColumn, _propertyValueDataType, Collation.BinarySort)
            });
            CreateTable(PelvazoPropertiesTable, tableSchema, Log.Logger, CancellationToken.None);
        }

        /// <summary>
        /// Row keys in the properties table; the text stored is each constant's value.
        /// </summary>
        const string OriginalVersionProperty = "OriginalVersion";
        const string CurrentVersionProperty = "CurrentVersion";
        const string ForceStructureUpdateProperty = "ForceStructureUpdate";
        const string StructureUpdateModelTimestampProperty = "StructureUpdateModelVersion";

        /// <summary>
        /// Plain inserts with no existing-row check, relying on the table having just been created.
        /// Version.ToString prints only the components that were set, for example new Version(3, 1)
        /// gives "3.1", which Version.Parse reads back unchanged.
        /// </summary>
        private void SetInitialWarehouseVersion()
        {
            InsertProperty(OriginalVersionProperty, LatestWarehouseVersion.ToString());
            InsertProperty(CurrentVersionProperty, LatestWarehouseVersion.ToString());
        }

        /// <summary>
        /// An UPDATE only; when no CurrentVersion row exists, nothing is written.
        /// </summary>
        public void StoreWarehouseVersion(Version version)
        {
            UpdateProperty(CurrentVersionProperty, version.ToString(), CancellationToken.None);
        }

        /// <summary>
        /// A missing database, table or row reads as "false". bool.Parse ignores case and
        /// surrounding whitespace but throws FormatException on any other text.
        /// </summary>
        public bool ShouldForceStructureUpdate(CancellationToken cancellationToken)
        {
            return bool.Parse(GetPropertyValue(ForceStructureUpdateProperty, cancellationToken) ?? "false");
        }

        /// <summary>
        /// Clears the force flag, then stores the timestamp in the round-trip "O" format, which
        /// keeps all ticks and the DateTimeKind. Its length is 27 characters for an unspecified
        /// kind, 28 with a trailing Z and 33 with an offset, all within the 100-character value
        /// column.
        /// </summary>
        public void StructureUpdated(DateTime modelTimestamp)
        {
            UpdateProperty(ForceStructureUpdateProperty, "false", CancellationToken.None);
            // Delete-then-insert, so the call works whether or not a timestamp row already exists.
            InsertOrUpdateProperty(StructureUpdateModelTimestampProperty, modelTimestamp.ToString("O"), CancellationToken.None);
        }

        /// <summary>
        /// Afterwards GetStructureUpdateModelTimestamp returns null until StructureUpdated writes a
        /// new value.
        /// </summary>
        public void ClearStructureTimestamp(CancellationToken cancellationToken)
        {
            DeleteProperty(StructureUpdateModelTimestampProperty, cancellationToken);
        }

        /// <summary>
        /// A null or unparsable value yields null instead of an exception; RoundtripKind restores
        /// the Kind stored by the "O" format, so a UTC value comes back as UTC.
        /// </summary>
        public DateTime? GetStructureUpdateModelTimestamp(CancellationToken cancellationToken)
        {
            var raw = GetPropertyValue(StructureUpdateModelTimestampProperty, cancellationToken);
            return DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed)
                ? (DateTime?)parsed
                : null;
        }

        /// <summary>
        /// Inserts unconditionally; it is meant for a table that has no row of that name yet.
        /// </summary>
        private void InsertProperty(string propertyName, string value)
        {
            var insert = new QInsert(GetPropertiesTable(CancellationToken.None));
            insert.AddColumnValuePair(new QColumn(PropertyNameColumn), new QLiteral(_propertyNameDataType, propertyName));
            insert.AddColumnValuePair(new QColumn(PropertyValueColumn), new QLiteral(_propertyValueDataType, value));
            ExecuteNonQuery(insert, CancellationToken.None);
        }

        /// <summary>
        /// Rewrites the name column with its own value and sets the value column on every row
        /// matching the name; when no row matches, nothing changes.
        /// </summary>
        private void UpdateProperty(string propertyName, string value, CancellationToken cancellationToken)
        {
            var modification = QUpdate.Create(GetPropertiesTable(cancellationToken), new[]
            {
                (new QColumn(PropertyNameColumn), (IExpression)new QLiteral(_propertyNameDataType, propertyName)),
                (new QColumn(PropertyValueColumn), (IExpression)new QLiteral(_propertyValueDataType, value))
            }, new[]
            {
                PropertyNameConstraint(propertyName)
            });
            ExecuteNonQuery(modification, cancellationToken);
        }

        /// <summary>
        /// Deletes every row with the name and inserts one, leaving exactly one row even if
        /// duplicates existed. Two statements are passed, so GenerateNonQuery joins them and hands
        /// them to WrapQueryInTransaction.
        /// </summary>
        private void InsertOrUpdateProperty(string propertyName, string value, CancellationToken cancellationToken)
        {
            var table = GetPropertiesTable(cancellationToken);
            var delete = new QDelete(table);
            delete.AddConstraint(new QTwoExpressionConstraint(new QColumn(PropertyNameColumn), ConstraintOperator.Equals,
                new QLiteral(_propertyNameDataType, propertyName)));

            var insert = new QInsert(table);
            insert.AddColumnValuePair(new QColumn(PropertyNameColumn), new QLiteral(_propertyNameDataType, propertyName));
            insert.AddColumnValuePair(new QColumn(PropertyValueColumn), new QLiteral(_propertyValueDataType, value));

            ExecuteNonQuery(new IModifySql[] { delete, insert }, cancellationToken);
        }

        /// <summary>
        /// Removes every row with the given name; no matching row is not an error.
        /// </summary>
        private void DeleteProperty(string propertyName, CancellationToken cancellationToken)
        {
            var delete = new QDelete(GetPropertiesTable(cancellationToken));
            delete.AddConstraint(new QTwoExpressionConstraint(new QColumn(PropertyNameColumn), ConstraintOperator.Equals,
                new QLiteral(_propertyNameDataType, propertyName)));
            ExecuteNonQuery(delete, cancellationToken);
        }

        /// <summary>
        /// Reads the database server's UTC clock rather than the local machine's, so timestamps
        /// agree with values the server writes itself. GETUTCDATE returns a datetime, which arrives
        /// as a boxed DateTime.
        /// </summary>
        public WarehouseTimeStamp GetCurrentTimestamp(CancellationToken cancellationToken)
        {
            return WarehouseTimeStamp.FromDbDateTime(
                (DateTime)ExecuteScalar(new QTextQuery("SELECT GETUTCDATE()"), cancellationToken));
        }

        /// <summary>
        /// Default for dialects that cannot report allocated space; callers receive null unless a
        /// subclass overrides this.
        /// </summary>
        public virtual SizeInKilobytes GetAllocatedSpace(ILogger logger, CancellationToken cancellationToken)
        {
            return null;
        }

        /// <summary>
        /// Shared by UpdateProperty and the property read, built with the same literal type as the
        /// properties table columns.
        /// </summary>
        private QTwoExpressionConstraint PropertyNameConstraint(string propertyName)
        {
            return new QTwoExpressionConstraint(new QColumn(PropertyNameColumn), ConstraintOperator.Equals,
                new QLiteral(_propertyNameDataType, propertyName));
        }

        /// <summary>
        /// Null when the database, the properties table or the CurrentVersion row is missing.
        /// </summary>
        public Version LoadWarehouseVersion(CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken))
            {
                return null;
            }

            return UncheckedLoadWarehouseVersion(cancellationToken);
        }

        /// <summary>
        /// Skips the database check because callers have already confirmed the database exists;
        /// Version.Parse throws on text that is not a version.
        /// </summary>
        private Version UncheckedLoadWarehouseVersion(CancellationToken cancellationToken)
        {
            var raw = UncheckedGetPropertyValue(CurrentVersionProperty, cancellationToken);
            if (raw == null)
            {
                return null;
            }

            return Version.Parse(raw);
        }

        /// <summary>
        /// Guards the read with a database check so callers get null instead of a failed query
        /// against a missing database.
        /// </summary>
        private string GetPropertyValue(string propertyName, CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken))
            {
                return null;
            }

            return UncheckedGetPropertyValue(propertyName, cancellationToken);
        }

        /// <summary>
        /// Selects the value column where the name matches and returns the scalar as a string; a
        /// missing properties table returns null without a query.
        /// </summary>
        private string UncheckedGetPropertyValue(string propertyName, CancellationToken cancellationToken)
        {
            var table = GetPropertiesTable(cancellationToken);
            if (table == null)
                return null;

            var query = new QTable(table);
            var select = new QSelect(query);
            select.AddColumn(
                new QColumn(PropertyValueColumn)
                {
                    Table = query
                });

            select.AddConstraint(PropertyNameConstraint(propertyName));

            return (string)ExecuteScalar(select, cancellationToken);
        }

        private static readonly PelvazoTableId PelvazoPropertiesTable = new PelvazoTableId("Properties");

        private ITableId GetPropertiesTable(CancellationToken cancellationToken)
        {
            // Same fallback order as the schemas table. The Pelvazo name wins when both exist.
            return new ITableId[] { PelvazoPropertiesTable, new NamedTableId("Staging", "Pelvazo_Properties") }
                .FirstOrDefault(table => TableExists(table, cancellationToken));
        }

        /// <summary>
        /// Builds a deterministic name and runs the generated statements under the caller's logger
        /// and token.
        /// </summary>
        public void CreateRelationship(WarehouseRelationship relationship, ILogger logger,
            CancellationToken cancellationToken)
        {
            string query = GenerateCreateRelationshipSql(GenerateConstraintName(relationship), relationship);
            ExecuteNonQuery(query, logger, cancellationToken);
        }

        /// <summary>
        /// Adds the foreign key WITH NOCHECK, so existing rows are not validated, then disables the
        /// constraint with NOCHECK CONSTRAINT, so later writes are not checked either; the key is
        /// recorded in the catalog but not enforced. Mapping order pairs the nth from-column with
        /// the nth to-column.
        /// </summary>
        private string GenerateCreateRelationshipSql(string relationshipName, WarehouseRelationship relationship)
        {
            string constraintName = ((IIdentifierSqlGenerator)SqlQueryGenerator).GenerateSql(relationshipName);
            string fromColumns = string.Join(",",
                relationship.Mappings.Select(mapping =>
                    ((IIdentifierSqlGenerator)SqlQueryGenerator).GenerateSql(mapping.FromColumn)));
            string toColumns = string.Join(",",
                relationship.Mappings.Select(mapping =>
                    ((IIdentifierSqlGenerator)SqlQueryGenerator).GenerateSql(mapping.ToColumn)));
            string fromTableName = SqlQueryGenerator.GenerateSql(relationship.FromTableId);
            string toTableName = SqlQueryGenerator.GenerateSql(relationship.ToTableId);
            var sql = $"ALTER TABLE {fromTableName} WITH NOCHECK ADD CONSTRAINT {constraintName} FOREIGN KEY" +
                      $"({fromColumns}) REFERENCES {toTableName}({toColumns});";
            sql += (Environment.NewLine +
                    $"ALTER TABLE {fromTableName} NOCHECK CONSTRAINT {constraintName}");
            return sql;
        }

        /// <summary>
        /// The same tables and columns always give the same name; the hash covers the resolved
        /// table names and both column lists, so two relationships between the same tables on
        /// different columns get different names even when the truncated table parts match.
        /// </summary>
        private string GenerateConstraintName(WarehouseRelationship relationship)
        {
            var fromTableId = SchemaInfo.Resolve(relationship.FromTableId);
            var toTableId = SchemaInfo.Resolve(relationship.ToTableId);
            var fromColumns = string.Join("_", relationship.Mappings.Select(m => m.FromColumn));
            var toColumns = string.Join("_", relationship.Mappings.Select(m => m.ToColumn));
            var hash =
                $"{SqlQueryGenerator.GenerateSql(fromTableId)}{SqlQueryGenerator.GenerateSql(toTableId)}{fromColumns}{toColumns}"
                    .SHA512HashShort().Truncate(20);
            // The length is bounded. "Pelvazo_FK" (10) plus three underscores and three parts of
            // at most 20 characters each gives at most 73 characters, within SQL Server's
            // 128-character identifier limit.
            return $"{PelvazoConstraintPrefix}_{fromTableId.Table.Truncate(20)}_{toTableId.Table.Truncate(20)}_{hash}";
        }

        /// <summary>
        /// Lists every foreign key in the database, including ones this code did not create, with
        /// only names and tables; column pairs come from GetRelationshipsForTable.
        /// </summary>
        public IReadOnlyList<WarehouseRelationshipSpecifier> GetRelationships(ILogger logger, CancellationToken cancellationToken)
        {
            var query = @"SELECT 
  fk.name AS ConstraintName,
  OBJECT_SCHEMA_NAME(fk.parent_object_id) AS FromSchema,
  OBJECT_NAME(fk.parent_object_id) AS FromTable,
  OBJECT_SCHEMA_NAME(fk.referenced_object_id) AS ToSchema,
  OBJECT_NAME(fk.referenced_object_id) AS ToTable
  FROM sys.foreign_keys AS fk";
            var tableData = ExecuteTableQuery(query, logger, cancellationToken);

            return tableData.Rows.Select(row =>
            {
                // Values are looked up by column alias through Ordinal, so the SELECT list order
                // can change without breaking the reads.
                var constraintName = (string)row[tableData.Schema.Ordinal("ConstraintName")];
                var fromTableId = new NamedTableId((string)row[tableData.Schema.Ordinal("FromSchema")],
                    (string)row[tableData.Schema.Ordinal("FromTable")]);
                var toTableId = new NamedTableId((string)row[tableData.Schema.Ordinal("ToSchema")],
                    (string)row[tableData.Schema.Ordinal("ToTable")]);
                return new WarehouseRelationshipSpecifier(constraintName, fromTableId, toTableId);
            }).ToArray();
        }

        /// <summary>
        /// Returns foreign keys where the table is either the referencing or the referenced side.
        /// The join yields one row per column pair, and rows are grouped by constraint name;
        /// ordering by constraint_column_id and LINQ's order-keeping GroupBy keep each composite
        /// key's pairs in key order. Example: a two-column key arrives as two rows and becomes one
        /// relationship with two mappings.
        /// </summary>
        public IReadOnlyList<NamedWarehouseRelationship> GetRelationshipsForTable(ITableId tableId, ILogger logger,
            CancellationToken cancellationToken)
        {
            var query = @"SELECT 
            fk.name AS ConstraintName,
            OBJECT_SCHEMA_NAME(fk.parent_object_id) AS FromSchema,
            OBJECT_NAME(fk.parent_object_id) AS FromTable,
            OBJECT_SCHEMA_NAME(fk.referenced_object_id) AS ToSchema,
            OBJECT_NAME(fk.referenced_object_id) AS ToTable,
            COL_NAME(fkc.parent_object_id, fkc.parent_column_id) AS FromColumn,
            COL_NAME(fkc.referenced_object_id, fkc.referenced_column_id) AS ToColumn
            FROM sys.foreign_keys AS fk
            JOIN sys.foreign_key_columns AS fkc ON fkc.constraint_object_id = fk.object_id
            WHERE 
                fk.referenced_object_id = OBJECT_ID(@tableId)
                OR fk.parent_object_id = OBJECT_ID(@tableId)
            order by fkc.constraint_column_id";
            // The generated table name is sent as a parameter to OBJECT_ID instead of being
            // spliced into the query text.
            var tableData = ExecuteTableQuery(query, logger, cancellationToken,
                new SqlParameter("tableId", SqlQueryGenerator.GenerateSql(tableId)));

            return tableData.Rows.GroupBy(row => (string)row[tableData.Schema.Ordinal("ConstraintName")])
                .Select(grouping =>
                {
                    // Table names are the same on every row of a group, so the first row supplies
                    // them.
                    var row = grouping.First();
                    var fromTableId = new NamedTableId((string)row[tableData.Schema.Ordinal("FromSchema")],
                        (string)row[tableData.Schema.Ordinal("FromTable")]);
                    var toTableId = new NamedTableId((string)row[tableData.Schema.Ordinal("ToSchema")],
                        (string)row[tableData.Schema.Ordinal("ToTable")]);
                    var mappings = grouping.Select(mappingRow => new WarehouseRelationshipMapping(
                        (string)mappingRow[tableData.Schema.Ordinal("FromColumn")],
                        (string)mappingRow[tableData.Schema.Ordinal("ToColumn")])).ToArray();
                    return new NamedWarehouseRelationship(grouping.Key, fromTableId, toTableId, mappings);
                }).ToArray();
        }

        /// <summary>
        /// Drops the named constraint from the table that owns it, with both identifiers quoted by
        /// the generator.
        /// </summary>
        public void DropConstraint(string constraintName, ITableId owningTableId, ILogger logger, CancellationToken cancellationToken)
        {
            string query = GenerateDropConstraintSql(constraintName, owningTableId);
            ExecuteNonQuery(query, logger, cancellationToken);
        }

        private string GenerateDropConstraintSql(string relationshipName, ITableId owningTableId)
        {
            string tableName = SqlQueryGenerator.GenerateSql(owningTableId);
            string constraintName = ((IIdentifierSqlGenerator)SqlQueryGenerator).GenerateSql(relationshipName);
            return $"ALTER TABLE {tableName} DROP CONSTRAINT {constraintName}";
        }

        /// <summary>
        /// Private overload that logs to the given logger without a connection event logger.
        /// </summary>
        private long ExecuteNonQuery(IReadOnlyList<IModifySql> sql, ILogger logger, CancellationToken cancellationToken)
        {
            return ExecuteNonQuery(GenerateNonQuery(sql), logger, cancellationToken);
        }

        /// <summary>
        /// Same path as ExecuteNonQuery, but connection events are routed to the query message
        /// logger through the subclass-built adapter.
        /// </summary>
        public long ExecuteAndLogNonQuery(IReadOnlyList<IModifySql> sql, ILogger logger,
            IQueryMessageLogger queryMessageLogger, CancellationToken cancellationToken)
        {
            return ExecuteNonQuery(GenerateNonQuery(sql), logger, GetConnectionEventLogger(queryMessageLogger), cancellationToken);
        }

        /// <summary>
        /// Null input throws ArgumentNullException and an empty list throws ArgumentException. One
        /// statement is returned as-is; several are joined with ";" plus a newline and wrapped by
        /// WrapQueryInTransaction. Example: [delete, insert] becomes "DELETE ...;" newline "INSERT
        /// ..." inside the subclass's transaction text.
        /// </summary>
        protected string GenerateNonQuery(IReadOnlyList<IModifySql> sql)
        {
            if (sql == null)
            {
                throw new ArgumentNullException(nameof(sql));
            }

            if (sql.None())
            {
                throw new ArgumentException("At least one query must be provided", nameof(sql));
            }

            if (sql.IsSingular())
            {
                return sql.Single().GenerateSql(_modifySqlGenerator);
            }

            string combinedSql = sql.Join(";" + Environment.NewLine, s => s.GenerateSql(_modifySqlGenerator));
            return WrapQueryInTransaction(combinedSql);
        }

        protected abstract IConnectionEventLogger GetConnectionEventLogger(IQueryMessageLogger queryMessageLogger);
        protected abstract string WrapQueryInTransaction(string query);

        /// <summary>
        /// Single-statement shortcut; with one element, GenerateNonQuery adds no transaction
        /// wrapper.
        /// </summary>
        private long ExecuteNonQuery(IModifySql sql, CancellationToken cancellationToken)
        {
            return ExecuteNonQuery(new[] { sql }, cancellationToken);
        }

        public long ExecuteNonQuery(IReadOnlyList<IModifySql> sql, CancellationToken cancellationToken)
        {
            return ExecuteNonQuery(sql, Log.Logger, cancellationToken);
        }

        /// <summary>
        /// Convenience overloads default to Log.Logger and no connection event logger before
        /// reaching the executor.
        /// </summary>
        protected long ExecuteNonQuery(string query, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            return ExecuteNonQuery(query, Log.Logger, null, cancellationToken, parameters);
        }

        protected long ExecuteNonQuery(string query, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            return ExecuteNonQuery(query, logger, null, cancellationToken, parameters);
        }

        private long ExecuteNonQuery(string query, ILogger logger, IConnectionEventLogger connectionEventLogger, CancellationToken cancellationToken, params SqlParameter[] parameters)
        {
            return DatabaseExecutor.ExecuteNonQuery(query, logger, connectionEventLogger, cancellationToken, parameters);
        }

        protected long ExecuteNonQuery(ISqlQuery query, CancellationToken cancellationToken)
        {
            return DatabaseExecutor.ExecuteNonQuery(query, Log.Logger, null, cancellationToken);
        }

        /// <summary>
        /// Existence queries run with the global logger.
        /// </summary>
        protected bool ExecuteExists(string query, CancellationToken cancellationToken, params SqlParameter[] parameters)
        {
            return DatabaseExecutor.ExecuteExists(query, Log.Logger, cancellationToken, parameters);
        }

        public abstract Collation GetCollation(CancellationToken cancellationToken);

        public abstract string GetTableProperty(ITableId tableId, string key, CancellationToken cancellationToken);
        public abstract void SetTableProperty(ITableId tableId, string key, string value);

        protected abstract bool ExtensionsAreDeployed(CancellationToken cancellationToken);

        /// <summary>
        /// Rejects a select without explicit columns with InvalidOperationException; otherwise
        /// wraps the target and the select in an insert-from-select.
        /// </summary>
        protected static IModifySql CreateInsertQuery(ITableId toTable, QSelect innerSelectQuery)
        {
            if (innerSelectQuery.Columns.None())
            {
                throw new InvalidOperationException("The select query must specify columns explicitly");
            }

            return new QInsertFromSelect(toTable, innerSelectQuery);
        }

        /// <summary>
        /// Returns quietly when the database or table is missing, so dropping twice is harmless;
        /// the drop itself goes to the table service.
        /// </summary>
        public void DropTable(ITableId table, CancellationToken cancellationToken)
        {
            if (!DatabaseExists(cancellationToken) || !TableExists(table, cancellationToken))
            {
                return;
            }

            _warehouseTableService.DropTable(table, cancellationToken);
        }

        public abstract void DropView(ITableId table, CancellationToken cancellationToken);

        /// <summary>
        /// The destination is dropped first so the rename can take its name; between the two calls
        /// no table of that name exists.
        /// </summary>
        public void ReplaceTable(ITableId toTable, ITableId fromTable, ILogger logger)
        {
            DropTable(toTable, CancellationToken.None);
            RenameTable(toTable, fromTable, logger, CancellationToken.None);
        }

        public abstract void RenameTable(ITableId toTable, ITableId fromTable, ILogger logger,
            CancellationToken cancellationToken);

        /// <summary>
        /// Passes schemaBound true; preview views pass false. What that flag changes in the SQL is
        /// up to the subclass.
        /// </summary>
        public void CreateView(ITableId viewName, IQuerySql fromSql, ILogger logger, CancellationToken cancellationToken)
        {
            string sql = CreateViewQuery(viewName, fromSql, true);
            ExecuteNonQuery(sql, logger, cancellationToken);
        }

        public void CreateViewForPreview(IPreviewTableId viewName, IQuerySql fromSql, ILogger logger,
            CancellationToken cancellationToken)
        {
            string sql = CreateViewQuery(viewName, fromSql, false);
            ExecuteNonQuery(sql, logger, cancellationToken);
        }

        protected abstract string CreateViewQuery(ITableId toTable, IQuerySql fromSql, bool schemaBound);

        protected abstract HashSet<string> GetSchemas(CancellationToken cancellationToken);

        /// <summary>
        /// An existing table is compared and modified only when it differs; otherwise the table is
        /// created and NewlyCreated is returned. Takes an existence query plus a schema query when
        /// the table exists.
        /// </summary>
        public TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema,
            ILogger logger, CancellationToken cancellationToken)
        {
            if (TableExists(tableName, cancellationToken))
            {
                return ModifyTableIfRequired(tableName, tableSchema, logger, cancellationToken);
            }

            CreateTable(tableName, tableSchema, logger, cancellationToken);
            return TableCreationStatus.NewlyCreated;
        }

        /// <summary>
        /// Variant for callers that already hold the current schema: Some goes straight to the
        /// comparison, None creates the table, so no existence or schema query is issued here.
        /// </summary>
        public TableCreationStatus CreateOrRecreateTable(ITableId tableName, WarehouseTableSchema tableSchema,
            ILogger logger, Maybe<WarehouseTableSchema> existingSchema, CancellationToken cancellationToken)
        {
            return existingSchema.Select(
                    existing => ModifyTableIfRequired(tableName, tableSchema, logger, existing, cancellationToken))
                .Or(() =>
                {
                    CreateTable(tableName, tableSchema, logger, cancellationToken);
                    return TableCreationStatus.NewlyCreated;
                });
        }

        /// <summary>
        /// &amp;&amp; short-circuits, so the schema is read only when the table exists; a missing
        /// table gives false.
        /// </summary>
        public bool TableContainsColumnsEquivalentForData(ITableId tableId,
            IReadOnlyList<WarehouseTableColumn> columns,
            CancellationToken cancellationToken)
        {
            return TableExists(tableId, cancellationToken) && ContainsColumnsEquivalentForData(tableId, columns, cancellationToken);
        }

        public bool ViewContainsColumnsEquivalentForData(ITableId tableId,
            IReadOnlyList<WarehouseTableColumn> columns,
            CancellationToken cancellationToken)
        {
            return ViewExists(tableId, cancellationToken) && ContainsColumnsEquivalentForData(tableId, columns, cancellationToken);
        }

        /// <summary>
        /// Resolves the id first so the schema lookup uses the actual table name.
        /// </summary>
        private bool ContainsColumnsEquivalentForData(ITableId tableId, IReadOnlyList<WarehouseTableColumn> columns, CancellationToken cancellationToken)
        {
            var schema = GetWarehouseTableSchema(SchemaInfo.Resolve(tableId), cancellationToken);
            return SchemaContainsColumnsEquivalentForData(schema, columns);
        }

        /// <summary>
        /// Each requested column needs some equivalent column in the schema; extra schema columns
        /// are allowed and an empty request returns true. Example: schema {Id, Name}, request {Id}
        /// gives true, request {Id, Price} gives false.
        /// </summary>
        public bool SchemaContainsColumnsEquivalentForData(WarehouseTableSchema schema, IReadOnlyList<WarehouseTableColumn> columns)
        {
            var comparer = new WarehouseColumnComparer(_dataTypeNameGenerator);
            return columns.All(c => schema.Columns.Any(p => comparer.AreEquivalentForData(p, c)));
        }

        private TableCreationStatus ModifyTableIfRequired(ITableId tableId, WarehouseTableSchema tableSchema,
            ILogger logger, CancellationToken cancellationToken)
        {
            var existingSchema =
                GetWarehouseTableSchema(SchemaInfo.Resolve(tableId), cancellationToken);
            return ModifyTableIfRequired(tableId, tableSchema, logger, existingSchema, cancellationToken);
        }

        /// <summary>
        /// An equivalent schema returns ExistsNotDropped without running SQL; any difference goes
        /// to the subclass, which picks the status it reports.
        /// </summary>
        private TableCreationStatus ModifyTableIfRequired(ITableId tableId, WarehouseTableSchema tableSchema,
            ILogger logger, WarehouseTableSchema existingSchema, CancellationToken cancellationToken)
        {
            if (_tableSchemaComparer.AreEquivalent(existingSchema, tableSchema))
            {
                return TableCreationStatus.ExistsNotDropped;
            }

            return TryModifyTable(tableId, tableSchema, logger, existingSchema, cancellationToken);
        }


        protected abstract TableCreationStatus TryModifyTable(ITableId tableId, WarehouseTableSchema tableSchema, ILogger logger,
            WarehouseTableSchema existingSchema, CancellationToken cancellationToken);

        protected abstract long InsertIntoTable(ITableId tableName, QSelect selectQuery, bool truncate, ILogger logger,
            CancellationToken cancellationToken);

        public abstract string GetWarehouseInitializationScript(Collation collation);

        public abstract void ApplyMaxDop(int maxDop, CancellationToken cancellationToken);

        /// <summary>
        /// Drop then create with no data carried over, so every row in the old table is lost.
        /// </summary>
        protected void RecreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger)
        {
            DropTable(tableName, CancellationToken.None);
            CreateTable(tableName, tableSchema, logger, CancellationToken.None);
        }

        public void CreateTable(ITableId tableName, WarehouseTableSchema tableSchema, ILogger logger,
            CancellationToken cancellationToken)
        {
            _warehouseTableService.CreateTable(tableName, tableSchema, logger, cancellationToken);
        }

        /// <summary>
        /// Unlike CreateOrRecreateTable, an existing table is always handed to AlterTable together
        /// with its current schema, with no equivalence check here.
        /// </summary>
        public void CreateOrAlterTable(ITableId tableName, WarehouseTableSchema tableSchema,
            ILogger logger, CancellationToken cancellationToken)
        {
            if (TableExists(tableName, cancellationToken))
            {
                var current = GetWarehouseTableSchema(SchemaInfo.Resolve(tableName), cancellationToken);
                _warehouseTableService.AlterTable(tableName, tableSchema, current, logger, cancellationToken);
            }
            else
            {
                CreateTable(tableName, tableSchema, logger, cancellationToken);
            }
        }

        /// <summary>
        /// The subclass builds a single statement from the table pair, schema and timestamp; it
        /// runs under the caller's logger and token.
        /// </summary>
        public virtual long IncrementalAdd(ITableId table, ITableId adds, WarehouseTableSchema tableSchema,
            WarehouseTimeStamp timestamp, ILogger logger, CancellationToken cancellationToken)
        {
            string query = CreateIncrementalAddQuery(table, adds, tableSchema, timestamp);
            return ExecuteNonQuery(query, logger, cancellationToken);
        }

        public virtual long IncrementalMerge(ITableId table, ITableId updates, WarehouseTableSchema tableSchema,
            WarehouseTimeStamp timestamp, ILogger logger, HashSet<ColumnId> columnsToExcludeFromTimestamp, CancellationToken cancellationToken)
        {
            string query = CreateIncrementalMergeQuery(table, updates, tableSchema, timestamp, columnsToExcludeFromTimestamp);
            return ExecuteNonQuery(query, logger, cancellationToken);
        }

        public long IncrementalDelete(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, ILogger logger, CancellationToken cancellationToken)
        {
            string query = CreateIncrementalDeleteQuery(table, existing, tableSchema);
            return ExecuteNonQuery(query, logger, cancellationToken);
        }

        /// <summary>
        /// A null query means there is nothing to merge, and 0 is returned without a database call.
        /// </summary>
        public long MergeExistingTimestamps(ITableId table, ITableId existing, WarehouseTableSchema tableSchema, HashSet<ColumnId> columnsToExcludeFromTimestamp, ILogger logger, CancellationToken cancellationToken)
        {
            string query = CreateMergeExistingTimestampsQuery(table, existing, tableSchema, columnsToExcludeFromTimestamp);
            return query == null ? 0L : ExecuteNonQuery(query, logger, cancellationToken);
        }

        public long DeleteMatchingKeys(ITableId table, ITableId deletes, WarehouseTableSchema deleteTableSchema,
            ILogger logger, CancellationToken cancellationToken)
        {
            string query = CreateDeleteMatchingKeysQuery(table, deletes, deleteTableSchema);
            return ExecuteNonQuery(query, logger, cancellationToken);
        }

        /// <summary>
        /// Brings the table to the wanted schema first, then fills it with truncate set to true,
        /// replacing the previous content.
        /// </summary>
        public long MaterializeTable(ITableId tableName, QSelect selectQuery, WarehouseTableSchema tableSchema,
            ILogger logger, CancellationToken cancellationToken)
        {
            CreateOrRecreateTable(tableName, tableSchema, logger, cancellationToken);
            return InsertIntoTable(tableName, selectQuery, true, logger, cancellationToken);
        }

        /// <summary>
        /// Rewraps the executor's result into the relational DataTable alias, rebuilding the schema
        /// from its columns.
        /// </summary>
        public IDataTable ExecuteTableQuery(IQuerySql query, CancellationToken cancellationToken)
        {
            var databaseDataTable = ExecuteTableQuery(query, Log.Logger, cancellationToken);
            return new DataTable(new DataTableSchema(databaseDataTable.Schema.Columns), databaseDataTable.Rows);
        }

        /// <summary>
        /// Truncation runs with CancellationToken.None so it cannot be cancelled halfway, while the
        /// bulk copy honours the caller's token. A null materializeInfo is replaced with a fresh
        /// one.
        /// </summary>
        public long PopulateTable(ITableId table, IDataTable rows, MaterializeInfo materializeInfo, ILogger logger, CancellationToken cancellationToken)
        {
            ExecuteNonQuery(new IModifySql[] { new QTruncate(table) }, logger, CancellationToken.None);
            return InnerPopulateTable(table, rows, materializeInfo ?? new MaterializeInfo(), logger, cancellationToken);
        }

        /// <summary>
        /// Deletes only rows in the partition's range before the bulk copy, so other partitions
        /// keep their rows; with neither bound set, the delete has no constraint and clears the
        /// whole table. The delete is not cancellable, as in PopulateTable.
        /// </summary>
        public long PopulateTablePartition(ITableId table, IDataTable rows, StagingPartitionDefinition partitionDefinition,
            PartitionLoadInfo partitionLoadInfo, ILogger logger, CancellationToken cancellationToken)
        {
            var constraint = CreatePartitionConstraint(partitionDefinition);
            var delete = constraint != null
                ? new QDelete(table, constraint)
                : new QDelete(table);

            ExecuteNonQuery(new IModifySql[] { delete }, logger, CancellationToken.None);
            return InnerPopulateTable(table, rows, partitionLoadInfo.MaterializeInfo, logger, cancellationToken);
        }

        /// <summary>
        /// Same range delete, then an insert from the select with truncate false, since the delete
        /// has already cleared the target range.
        /// </summary>
        public long PopulateTablePartition(ITableId table, QSelect selectQuery, StagingPartitionDefinition partitionDefinition,
            ILogger logger, CancellationToken cancellationToken)
        {
            var constraint = CreatePartitionConstraint(partitionDefinition);
            var delete = constraint != null
                ? new QDelete(table, constraint)
                : new QDelete(table);

            ExecuteNonQuery(new IModifySql[] { delete }, logger, CancellationToken.None);
            return InsertIntoTable(table, selectQuery, false, logger, cancellationToken);
        }

        /// <summary>
        /// Builds a half-open range on the staging column: start inclusive, end exclusive. Example:
        /// start 10 and end 20 gives column &gt;= 10 AND column &lt; 20; only end 20 gives column
        /// &lt; 20; neither gives null.
        /// </summary>
        [CanBeNull]
        private static IConstraint CreatePartitionConstraint(StagingPartitionDefinition partitionDefinition)
        {
            var startConstraint = partitionDefinition.Start == null
                ? null
                : new QTwoExpressionConstraint(
                    new QColumn(partitionDefinition.StagingColumnName), ConstraintOperator.GreaterThanOrEqual,
                    QLiteral.Constant(partitionDefinition.Start.Value));
            var endConstraint = partitionDefinition.End == null
                ? null
                : new QTwoExpressionConstraint(
                    new QColumn(partitionDefinition.StagingColumnName), ConstraintOperator.LessThan,
                    QLiteral.Constant(partitionDefinition.End.Value));
            IConstraint constraint = startConstraint == null && endConstraint == null ? null :
                startConstraint != null && endConstraint != null ?
                    new QCompositeConstraint(new IConstraint[] { startConstraint, endConstraint }, CompositeConstraintOperator.And) :
                    (IConstraint)startConstraint ?? endConstraint;
            return constraint;
        }

        /// <summary>
        /// The SensingDataTable wraps the rows to measure the copy; UpdateJobInfo must run after
        /// BulkCopy so materializeInfo holds the finished figures, which the metrics helper then
        /// reads for the debug line. The returned count comes from the wrapper, not from the
        /// helper.
        /// </summary>
        private long InnerPopulateTable(ITableId table, IDataTable rows, MaterializeInfo materializeInfo,
            ILogger logger,
            CancellationToken cancellationToken)
        {
            var rowSource = new SensingDataTable(rows, materializeInfo, new TimerFactory(), logger, cancellationToken);
            BulkCopy(table, rowSource, logger, cancellationToken);
            rowSource.UpdateJobInfo(materializeInfo);
            var (rowCount, avgSpeed) =
                MaterializeMetricsHelper.CalculateSingleMetrics(materializeInfo);
            logger.Debug("{RowsCopied} rows copied in {ElapsedTime} ({Speed} rows/s)", rowCount, materializeInfo.TimeTaken, avgSpeed);
            return rowSource.RowsCopied;
        }

        protected abstract void BulkCopy(ITableId table, IDataTable rows, ILogger logger,
            CancellationToken cancellationToken);

        protected abstract string CreateIncrementalAddQuery(ITableId table, ITableId adds,
            WarehouseTableSchema schema, WarehouseTimeStamp timestamp);

        protected abstract string CreateIncrementalMergeQuery(ITableId table, ITableId updates,
            WarehouseTableSchema schema, WarehouseTimeStamp timestamp, HashSet<ColumnId> columnsToExcludeFromTimestamp);

        protected abstract string CreateIncrementalDeleteQuery(ITableId table, ITableId existing,
            WarehouseTableSchema schema);

        [CanBeNull]
        protected abstract string CreateMergeExistingTimestampsQuery(ITableId table, ITableId existing,
            WarehouseTableSchema schema, HashSet<ColumnId> columnsToExcludeFromTimestamp);

        protected abstract string CreateDeleteMatchingKeysQuery(ITableId table, ITableId deletes,
            WarehouseTableSchema deleteTableSchema);

        /// <summary>
        /// Every preview id below embeds _previewInstanceId.Value; the first call of any of them
        /// creates that Guid and so makes Dispose clean up preview objects.
        /// </summary>
        public StepTransformPreviewViewId CreatePreviewTempTransformViewTableId(DatabaseName physicalName,
            int stepNumber, string viewSuffix, int transformNumber, Guid stepId)
        {
            return new StepTransformPreviewViewId(physicalName, stepNumber, viewSuffix, transformNumber, stepId,
                _previewInstanceId.Value);
        }

        public LoaderPreviewTableId CreatePreviewTempStagingTableId(DatabaseName tableName)
        {
            return new LoaderPreviewTableId(tableName, _previewInstanceId.Value);
        }

        public PreviewTempWarehouseTableId CreatePreviewTempWarehouseTableId(DatabaseName tableName)
        {
            return new PreviewTempWarehouseTableId(tableName, _previewInstanceId.Value);
        }

        public PreviewTempHistoryTableId CreatePreviewTempHistoryTableId(IPipeline pipeline, Guid stepId)
        {
            // The name is the pipeline's database name, "_History" and the step Guid's text, so
            // each step gets its own table inside one preview instance.
            return new PreviewTempHistoryTableId(new DatabaseName(pipeline.DerivedPipelineName.Database + "_History" + stepId), _previewInstanceId.Value);
        }

        public PreviewTempRestResultTableId CreatePreviewTempRestResultTableId(IPipeline pipeline, RestSettings restSettings)
        {
            // The name joins the pipeline's database name, "_Rest" and the physical name of the
            // REST result table the provider gives for these settings.
            return new PreviewTempRestResultTableId(pipeline.DerivedPipelineName.Database + "_Rest" + _restResultTableIdProvider.GetResultTableId(restSettings).PhysicalName, _previewInstanceId.Value);
        }

        public WarehouseQueryLoaderPreviewTableId CreateWarehouseQueryPreviewTableId(DatabaseName tableName)
        {
            return new WarehouseQueryLoaderPreviewTableId(tableName, _previewInstanceId.Value);
        }

        public ITableId CreatePreviewTempProcessTimestampTableId()
        {
            return new PreviewTempProcessTimestampTableId(_previewInstanceId.Value);
        }

        /// <summary>
        /// Hands out the executor's connection; disposing the returned Loaned calls the context's
        /// Dispose, so callers must dispose it to give the connection back.
        /// </summary>
        public ILoaned<DbConnection> GetDbConnection()
        {
            var context = DatabaseExecutor.GetConnectionContext();
            return new Loaned<DbConnection>(context.Resource, context.Dispose);
        }

        protected void RefreshConnections()
        {
            DatabaseExecutor.RefreshConnections();
        }

        /// <summary>
        /// Renders the query with the shared generator, then runs the text.
        /// </summary>
        protected IDatabaseDataTable ExecuteTableQuery(IQuerySql query, ILogger logger,
            CancellationToken cancellationToken)
        {
            var sql = query.GenerateQuerySql(SqlQueryGenerator);
            return ExecuteTableQuery(sql, logger,
                cancellationToken);
        }

        protected IDatabaseDataTable ExecuteTableQuery(string sql, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            return DatabaseExecutor.ExecuteTableQuery(sql, logger, cancellationToken,
                parameters);
        }

        protected IEnumerable<IDataRow> GetQueryRows(string sql,
            ILogger logger,
            CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            return DatabaseExecutor.GetQueryRows(sql, logger, cancellationToken, parameters);
        }

        protected IEnumerable<IDataRow> GetQueryRowsInTransaction(string sql,
            ILogger logger,
            IsolationLevel isolationLevel,
            CancellationToken cancellationToken)
        {
            return DatabaseExecutor.GetQueryRowsInTransaction(sql, logger, isolationLevel, cancellationToken);
        }

        /// <summary>
        /// Defaults to Log.Logger; the result is the boxed scalar, left for callers to cast.
        /// </summary>
        public object ExecuteScalar(IQuerySql sql, CancellationToken cancellationToken)
        {
            return ExecuteScalar(sql, Log.Logger, cancellationToken);
        }

        public object ExecuteScalar(IQuerySql sql, ILogger logger, CancellationToken cancellationToken)
        {
            var query = sql.GenerateQuerySql(SqlQueryGenerator);
            return ExecuteScalar(query, logger, cancellationToken);
        }

        /// <summary>
        /// May return null, which callers such as UncheckedGetPropertyValue pass on as a missing
        /// value.
        /// </summary>
        [CanBeNull]
        protected object ExecuteScalar(string query, ILogger logger, CancellationToken cancellationToken,
            params SqlParameter[] parameters)
        {
            return DatabaseExecutor.ExecuteScalar<object>(query, logger, cancellationToken, parameters);
        }

        protected object ExecuteScalar(ISqlQuery query, CancellationToken cancellationToken)
        {
            return DatabaseExecutor.ExecuteScalar(query, Log.Logger, cancellationToken);
        }

        /// <summary>
        /// Set at the start of Dispose so repeated calls do nothing.
        /// </summary>
        private bool _isDisposed;

        protected IQuerySqlGenerator SqlQueryGenerator { get; }

        /// <summary>
        /// Sets the flag before any work so a second call returns at once; preview cleanup runs
        /// only when a preview id was ever requested, and the executor is disposed last because the
        /// drops still need it.
        /// </summary>
        public virtual void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            if (_previewInstanceId.IsValueCreated)
            {
                DropPreviewInstance(_previewInstanceId.Value, CancellationToken.None);
            }

            DatabaseExecutor.Dispose();
        }

        /// <summary>
        /// Role and user management is dialect-specific; each subclass maps these calls to its own
        /// security statements.
        /// </summary>
        public abstract void CreateOrUpdateRole(string roleName, IEnumerable<IRolePermission> permissions,
            CancellationToken cancellationToken);

        public abstract void ResetRolePermissionsAndMembers(string roleName, CancellationToken cancellationToken);

        public abstract void DropRoleMembers(string roleName, CancellationToken cancellationToken);

        public abstract void AddRoleMember(string roleName, SqlUserName userName, CancellationToken cancellationToken);

        public abstract void DropRole(string roleName, CancellationToken cancellationToken);

        public abstract Maybe<SqlUserName> CreateOrUpdateUser(IUser user,
            CancellationToken cancellationToken);


        public abstract void DropUser(string userName, CancellationToken cancellationToken);

        public abstract bool RoleExists(string roleName, CancellationToken cancellationToken);

        public abstract bool UserExists(string userName, CancellationToken cancellationToken);

        /// <summary>
        /// Subclasses build the statement with GenerateShrinkDatabaseSql and run it.
        /// </summary>
        public abstract void ShrinkDatabase(int targetFreePercent, bool compactData,
            ILogger logger, CancellationToken cancellationToken);

        /// <summary>
        /// A target of zero or less is left out, and values above 100 are clamped to 100;
        /// compactData false adds TRUNCATEONLY. Example: name [db], 150, false, true gives DBCC
        /// SHRINKDATABASE ([db], 100, TRUNCATEONLY) WITH WAIT_AT_LOW_PRIORITY (ABORT_AFTER_WAIT =
        /// SELF). The name is inserted exactly as given, so callers pass it already qualified.
        /// </summary>
        protected static string GenerateShrinkDatabaseSql(string qualifiedDatabaseName,
            int targetFreeSpacePercent, bool compactData, bool handleDeadlock)
        {
            var shrinkSql = new StringBuilder($"DBCC SHRINKDATABASE ({qualifiedDatabaseName}");
            if (targetFreeSpacePercent > 0)
            {
                shrinkSql.Append($", {Math.Min(targetFreeSpacePercent, 100)}");
            }

            if (!compactData)
            {
                shrinkSql.Append(", TRUNCATEONLY");
            }

            shrinkSql.Append(")");
            if (handleDeadlock)
            {
                shrinkSql.Append(" WITH WAIT_AT_LOW_PRIORITY (ABORT_AFTER_WAIT = SELF)");
            }

            return shrinkSql.ToString();
        }

        /// <summary>
        /// Pairs each repository table id with its schema for CreateRepositories and
        /// RepositoriesAreCreated.
        /// </summary>
        private record RepositoryTable(ITableId TableId, WarehouseTableSchema TableSchema);
    }
}
