/*
 * Defines plain data classes that Newtonsoft.Json turns to and from JSON, using NodaTime types for
 * schedule times and timestamps. Several abstract bases (cube server, warehouse server, process
 * schedule, source clause expression) come with Match or Switch extension methods that test the
 * runtime type and call the one delegate for it, throwing ArgumentOutOfRangeException for null or
 * any other subtype. Three classes keep a secret in a property the serializer skips and expose a
 * companion property under the secret's JSON name whose getter encrypts and setter decrypts with
 * EncryptionSettingsProvider.KeyProvider, so that provider is read on every write and read of
 * those classes. Many collection properties start as empty lists, so an object built without them,
 * or read from JSON lacking them, holds an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NodaTime;
using Pelvazo.Attributes;
using Pelvazo.Cryptography;

namespace ObmeDor.SerializationModel
{
    /// <summary>
    /// Clause expression whose value is a column reference; SParameterClauseExpression below
    /// carries a parameter name instead.
    /// </summary>
    public class SColumnClauseExpression : SClauseExpression
    {
        public SColumnReference Value { get; set; }
    }

    /// <summary>
    /// Connection settings for an Analysis Services server; its password takes part in JSON only
    /// through EncryptedPassword.
    /// </summary>
    public class SAnalysisServicesConnectionInfo
    {
        public string Server { get; set; }
        public int Timeout { get; set; }
        public SConnectAsAccount ConnectAsAccount { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// Marked JsonIgnore so the serializer never writes the plain text; the value reaches JSON
        /// only in encrypted form through EncryptedPassword.
        /// </summary>
        [JsonIgnore]
        public string Password { get; set; }

        /// <summary>
        /// Serialized under the key Password, so the JSON key matches the ignored property. Reading
        /// it encrypts Password afresh on each call and assigning it decrypts into Password;
        /// nothing is cached, and the key provider is fetched at each call.
        /// </summary>
        [JsonProperty("Password")]
        public string EncryptedPassword
        {
            get { return Password.Encrypt(EncryptionSettingsProvider.KeyProvider); }
            // Deserialization goes through this setter, so Password is filled only once the
            // serializer reaches the Password key in the JSON.
            set { Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider); }
        }

        public bool RunQueryAsCurrentUser { get; set; }
        public bool CacheQueryResults { get; set; }
        public string DefaultCatalog { get; set; }
        public SStorageEngine StorageEngine { get; set; }
        public SServerEdition ServerEdition { get; set; }
        public bool ShowHiddenObjects { get; set; }
        public int MaxParallel { get; set; }
    }

    /// <summary>
    /// Source clause expression holding a literal as a string; Match and Switch route it to their
    /// literal delegate.
    /// </summary>
    public class SLiteralSourceClauseExpression : SSourceClauseExpression
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Groups the model's cube, warehouse and Tableau server settings; the cube and warehouse
    /// values are abstract bases dispatched with the Match helpers below.
    /// </summary>
    public class SModelServer
    {
        public SCubeServer Cube { get; set; }
        public SWarehouseServer Warehouse { get; set; }
        public STableauServer Tableau { get; set; }
    }

    /// <summary>
    /// Base for the cube server kinds that SCubeServerExtensions.Match handles; any other subclass
    /// makes Match throw.
    /// </summary>
    public abstract class SCubeServer
    {
        public SActionResult LastKnownConnectionStatus { get; set; }
    }

    public static class SCubeServerExtensions
    {
        /// <summary>
        /// Picks the delegate for the runtime type of modelServer and returns its result, so
        /// exactly one delegate runs. Type patterns never match null, so a null server, like any
        /// unlisted subclass, falls to default and throws ArgumentOutOfRangeException. Adding a
        /// cube server subclass needs a new parameter and case here.
        /// </summary>
        [Pure]
        public static T Match<T>(this SCubeServer modelServer,
            [InstantHandle] Func<SAnalysisServicesCubeServer, T> cubeServer,
            [InstantHandle] Func<SProvisionedAnalysisServicesCubeServer, T> provisionedCubeServer,
            [InstantHandle] Func<SAzureAnalysisServicesState, T> azureCubeServer)
        {
            switch (modelServer)
            {
                case SAnalysisServicesCubeServer analysisServicesCubeServer:
                    return cubeServer(analysisServicesCubeServer);
                // SAzureAnalysisServicesState and SProvisionedAnalysisServicesCubeServer are
                // sealed and derive directly from SCubeServer, so these two cases cannot overlap
                // and their order does not change the result.
                case SAzureAnalysisServicesState azureAnalysisServicesState:
                    return azureCubeServer(azureAnalysisServicesState);
                case SProvisionedAnalysisServicesCubeServer provisionedAnalysisServicesCubeServer:
                    return provisionedCubeServer(provisionedAnalysisServicesCubeServer);
                default:
                    throw new ArgumentOutOfRangeException(nameof(modelServer));
            }
        }
    }


    /// <summary>
    /// Azure cube server state: the current connection settings plus a summary of the settings last
    /// used for a connection test.
    /// </summary>
    public sealed class SAzureAnalysisServicesState : SCubeServer
    {
        public SAnalysisServicesConnectionInfoSettingSummary LastTestConnectionSettingsSummary { get; set; }
        public SAzureAnalysisServicesConnectionInfo ConnectionInfo { get; set; }
    }

    /// <summary>
    /// Carries no data; subclasses hold all fields, and SWarehouseServerExtensions.Match dispatches
    /// on them.
    /// </summary>
    public abstract class SWarehouseServer
    {
    }

    public static class SWarehouseServerExtensions
    {
        /// <summary>
        /// Works like the cube server Match: one delegate runs for the runtime type, and null or an
        /// unlisted subclass throws ArgumentOutOfRangeException. Cases are tested top to bottom, so
        /// an object whose type derives from an earlier case type goes to that earlier delegate.
        /// </summary>
        [Pure]
        public static T Match<T>(this SWarehouseServer warehouseServer,
            [InstantHandle] Func<SMsSqlServerWarehouseServer, T> sqlServer,
            [InstantHandle] Func<SProvisionedAzureSqlWarehouseServer, T> provisionedAzureSql,
            [InstantHandle] Func<SProvisionedMsSqlServerWarehouseServer, T> provisionedSqlServer,
            [InstantHandle] Func<SByoAzureSqlWarehouseServer, T> azureSql)
        {
            switch (warehouseServer)
            {
                case SMsSqlServerWarehouseServer sqlServerServer:
                    return sqlServer(sqlServerServer);
                case SProvisionedAzureSqlWarehouseServer provisionedAzureSqlServer:
                    return provisionedAzureSql(provisionedAzureSqlServer);
                case SProvisionedMsSqlServerWarehouseServer provisionedSqlServerServer:
                    return provisionedSqlServer(provisionedSqlServerServer);
                case SByoAzureSqlWarehouseServer azureSqlServer:
                    return azureSql(azureSqlServer);
                default:
                    throw new ArgumentOutOfRangeException(nameof(warehouseServer));
            }
        }
    }

    /// <summary>
    /// Model-level parallelism limits; SProcessOptions has fields of the same names plus
    /// InheritParallelSettingsFromModel.
    /// </summary>
    public class SModelProcessOptions
    {
        public int MaxParallelMaterializeResult { get; set; }
        public int MaxParallelMaterializeSource { get; set; }
        public bool SkipOfflineDataSourcesWhenProcessing { get; set; }
        public string CompatibilityMode { get; set; }
    }

    /// <summary>
    /// SQL Server connection settings using the same pattern as the Analysis Services class:
    /// Password is skipped by JSON and EncryptedPassword carries it under the key Password.
    /// </summary>
    public class SMsSqlServerConnectionInfo
    {
        public SDatabaseAuthentication Authentication { get; set; }
        public string Server { get; set; }
        public string UserName { get; set; }

        [JsonIgnore]
        public string Password { get; set; }

        /// <summary>
        /// Each serialization reads this getter, so encryption runs once per write; deserializing
        /// calls the setter, which decrypts into Password.
        /// </summary>
        [JsonProperty("Password")]
        public string EncryptedPassword
        {
            get { return Password.Encrypt(EncryptionSettingsProvider.KeyProvider); }
            set { Password = value.Decrypt(EncryptionSettingsProvider.KeyProvider); }
        }
    }

    /// <summary>
    /// BulkCopyBatchSize has no initializer here, so JSON without that key leaves it 0, unlike the
    /// two provisioned warehouse types that default to 20000. Both connection info properties use
    /// SMsSqlServerConnectionInfo, so each goes through the password encryption on write.
    /// </summary>
    public class SMsSqlServerWarehouseServer : SWarehouseServer
    {
        public SActionResult LastKnownConnectionStatus { get; set; }
        public SMsSqlServerConnectionInfo LastTestConnectionSettingsSummary { get; set; }
        public SMsSqlServerConnectionInfo ConnectionInfo { get; set; }
        public int BulkCopyBatchSize { get; set; }
    }

    public class SParameterClauseExpression : SClauseExpression
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Source clause expression naming a parameter; the third kind handled by
    /// SSourceClauseExpressionExtensions.
    /// </summary>
    public class SParameterSourceClauseExpression : SSourceClauseExpression
    {
        public string Name { get; set; }
    }

    public class SPassThroughColumnSettings
    {
        public SColumnId ColumnId { get; set; }
        public SColumnUpdateOptions Options { get; set; }
    }

    public class SPrimaryKeyAggregation
    {
        public SColumnId ColumnId { get; set; }
        public SDatabaseObjectName Name { get; set; }
        public SDataType DataType { get; set; }
    }

    /// <summary>
    /// Options for one processing run. Each list starts empty, so an object with no selections
    /// serializes them as empty arrays rather than null, and JSON without those keys keeps the
    /// empty lists.
    /// </summary>
    public class SProcessOptions
    {
        public bool ProcessWarehouse { get; set; }
        public bool ProcessCube { get; set; }
        public SProcessDataLoadType ProcessDataLoadType { get; set; }
        public bool MigrateSourceData { get; set; }
        public bool ExcludeDependencies { get; set; }
        public bool MaterializeResult { get; set; }
        public bool ProcessCubeOffline { get; set; }
        public bool BackupCube { get; set; }
        public bool AllPipelinesSelected { get; set; }
        public List<Guid> Pipelines { get; set; } = new List<Guid>();
        public List<string> SelectedTags { get; set; } = new List<string>();
        public int MaxParallelMaterializeSource { get; set; }
        public int MaxParallelMaterializeResult { get; set; }
        public bool InheritParallelSettingsFromModel { get; set; }
        public bool AllDataScriptsSelected { get; set; }
        public List<Guid> SelectedDataScriptIds { get; set; } = new List<Guid>();
        public bool AllDataSourcesSelected { get; set; }
        public List<Guid> SelectedDataSourceIds { get; set; } = new List<Guid>();
        public bool AllCompaniesSelected { get; set; }
        public List<string> SelectedCompanies { get; set; } = new List<string>();
    }

    /// <summary>
    /// TimeZone is a public field rather than a property; Newtonsoft.Json serializes public fields
    /// as well, and it is shared by both schedule subtypes.
    /// </summary>
    public abstract class SProcessSchedule
    {
        public DateTimeZone TimeZone;
    }

    public static class ProcessScheduleExtensions
    {
        /// <summary>
        /// Two-way dispatch: a daily or interval schedule goes to its delegate and the result is
        /// returned; a null schedule or any other subtype throws ArgumentOutOfRangeException.
        /// </summary>
        [Pure]
        public static T Match<T>(this SProcessSchedule schedule, [InstantHandle] Func<SDailyProcessSchedule, T> daily, [InstantHandle] Func<SIntervalProcessSchedule, T> interval)
        {
            switch (schedule)
            {
                case SDailyProcessSchedule dailySchedule:
                    return daily(dailySchedule);
                case SIntervalProcessSchedule intervalSchedule:
                    return interval(intervalSchedule);
                default:
                    throw new ArgumentOutOfRangeException(nameof(schedule));
            }
        }
    }

    /// <summary>
    /// Days has no initializer, so it is null until set or read from JSON; Time is a NodaTime
    /// LocalTime, a time of day with no date or zone.
    /// </summary>
    public class SDailyProcessSchedule : SProcessSchedule
    {
        public IList<bool> Days { get; set; }
        public LocalTime Time { get; set; }
    }

    /// <summary>
    /// Start and End are NodaTime LocalTime values, times of day with no date or zone attached.
    /// </summary>
    public class SIntervalProcessSchedule : SProcessSchedule
    {
        public int Interval { get; set; }
        public LocalTime Start { get; set; }
        public LocalTime End { get; set; }
    }

    /// <summary>
    /// Options holds the run settings and Schedule holds one of the two schedule subtypes
    /// dispatched by ProcessScheduleExtensions.Match. LastModified is a nullable NodaTime Instant,
    /// a point on the global timeline with no zone, and stays null until set.
    /// </summary>
    public class SProcessConfiguration
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public SProcessOptions Options { get; set; }
        public bool UseSchedule { get; set; }
        public SProcessSchedule Schedule { get; set; }
        public SProcessEmailTrigger SendEmail { get; set; }
        public Instant? LastModified { get; set; }
    }

    /// <summary>
    /// Both dependency lists start empty, so a script read from JSON without them has no
    /// dependencies rather than null lists.
    /// </summary>
    public class SProcessScript
    {
        public SProcessScriptSqlStatement Statement { get; set; }
        public Guid Id { get; set; }
        public SProcessScriptExecutionPhase ExecutionPhase { get; set; }
        public bool IsEnabled { get; set; }
        public bool ShowInLog { get; set; }
        public bool DependsOnAllPipelines { get; set; }
        public IList<SProcessScriptPipelineReference> ExplicitPipelineDependencies { get; set; } = new List<SProcessScriptPipelineReference>();
        public IList<SProcessScriptReference> ProcessScriptDependencies { get; set; } = new List<SProcessScriptReference>();
    }

    public class SProcessScriptPipelineReference
    {
        public SPipelineReference PipelineReference { get; set; }
        public bool ScriptModifiesPipeline { get; set; }
    }

    /// <summary>
    /// PipelineTokens has no initializer, unlike SSqlStatement.Tokens, so it stays null when not
    /// supplied.
    /// </summary>
    public class SProcessScriptSqlStatement
    {
        public string Statement { get; set; }
        public IList<SProcessScriptPipelineReference> PipelineTokens { get; set; }
    }

    public class SParameter
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public SDataType DataType { get; set; }
        public string Value { get; set; }
    }

    public class SProcessScriptReference
    {
        public Guid ResourceId { get; set; }
        public Guid DomainId { get; set; }
        public string Name { get; set; }
    }

    public class SProcessSettings
    {
        public int MaxParallelMaterializeSource { get; set; }
    }

    /// <summary>
    /// Defaults BulkCopyBatchSize to 20000; Newtonsoft.Json keeps this value when the JSON lacks
    /// the key and overwrites it when the key is present.
    /// </summary>
    public class SProvisionedAzureSqlWarehouseServer : SWarehouseServer
    {
        public int BulkCopyBatchSize { get; set; } = 20000;
    }

    /// <summary>
    /// Sealed, so it can match only one Match case. It splits Analysis Services settings into
    /// query, server-detail and processing groups holding the same fields as
    /// SAnalysisServicesConnectionInfo, but with no server name, user name or password.
    /// </summary>
    public sealed class SProvisionedAnalysisServicesCubeServer : SCubeServer
    {
        public SProvisionedAnalysisServicesQueryOptions QueryOptions { get; set; }
        public SAnalysisServicesServerDetails ServerDetails { get; set; }
        public SAnalysisServicesProcessingOptions ProcessingOptions { get; set; }
    }

    public class SProvisionedAnalysisServicesQueryOptions
    {
        public bool RunQueryAsCurrentUser { get; set; }
        public int Timeout { get; set; }
        public string DefaultCatalog { get; set; }
        public bool ShowHiddenObjects { get; set; }
    }

    public class SAnalysisServicesServerDetails
    {
        public SStorageEngine StorageEngine { get; set; }
        public SServerEdition ServerEdition { get; set; }
    }

    public class SAnalysisServicesProcessingOptions
    {
        public int MaxParallel { get; set; }
    }

    public class SProvisionedMsSqlServerWarehouseServer : SWarehouseServer
    {
        public int BulkCopyBatchSize { get; set; } = 20000;
    }

    /// <summary>
    /// The nullable bool and Guid let an unset value be told apart from false or an empty Guid.
    /// </summary>
    public class SRefreshSchemaTriggerSummary
    {
        public SDataSourceSettingCollection Settings { get; set; }
        public bool? UseStoredFile { get; set; }
        public string StoredFileHash { get; set; }
        public Guid? DataGatewayId { get; set; }
    }

    /// <summary>
    /// Filter node joining a local and a remote clause expression through Operator;
    /// OriginalSourceColumnMapping holds the foreign key and primary key column references.
    /// </summary>
    public class SRelationshipClause : SFilterNode
    {
        public SClauseExpression LocalExpression { get; set; }
        public bool Negate { get; set; }
        public SOperatorType Operator { get; set; }
        public SClauseExpression RemoteExpression { get; set; }
        public SSourceColumnMapping OriginalSourceColumnMapping { get; set; }
    }

    public class SRelationshipReference
    {
        public Guid Id { get; set; }
        public SLastKnownRelationshipState LastKnownState { get; set; }
    }

    /// <summary>
    /// ResolutionResult starts empty and can hold several results for one member; CanResolve is
    /// stored on its own rather than derived from them.
    /// </summary>
    public class SResolvedRoleMember
    {
        public SRoleMember Member { get; set; }
        public bool CanResolve { get; set; }
        public IList<SRoleMemberResolutionResult> ResolutionResult { get; set; } = new List<SRoleMemberResolutionResult>();
    }

    public class SResolvedRoleMembers
    {
        public IList<SResolvedRoleMember> ResolvedMembers { get; set; } = new List<SResolvedRoleMember>();
    }

    /// <summary>
    /// Members starts as an empty list while ResolvedMembers, Permissions and WarehouseOptions have
    /// no initializer and are null until set. LastUpdatedTime is a plain DateTime, unlike the
    /// NodaTime Instant in SProcessConfiguration.
    /// </summary>
    public class SRole
    {
        public Guid Id { get; set; }
        public bool IsEnabled { get; set; }
        public bool AllMemberAccess { get; set; }
        public IList<SRoleMember> Members { get; set; } = new List<SRoleMember>();
        public SResolvedRoleMembers ResolvedMembers { get; set; }
        public DateTime? LastUpdatedTime { get; set; }
        public bool ChangedSinceLastUpdate { get; set; }
        public string LastUsedProvider { get; set; }
        public SRoleModelPermissions Permissions { get; set; }
        public SRoleWarehouseOptions WarehouseOptions { get; set; }
    }

    public class SRoleDimensionAttributeInfo
    {
        public string AttributeId { get; set; }
        public string FriendlyName { get; set; }
    }

    public class SRoleDimensionPermissions
    {
        public string CubeDimensionId { get; set; }
        public SRoleDimensionAttributeInfo Attribute { get; set; }
        public string FriendlyName { get; set; }
        public bool FilterMeasures { get; set; }
        /// <summary>
        /// Wraps a backing field that starts as an empty list, so the getter returns an empty list
        /// until something else is assigned; the setter accepts any IReadOnlyList, null included.
        /// </summary>
        public IReadOnlyList<SRoleDimensionPermissionFilter> FilterMembers { get => _filterMembers; set => _filterMembers = value; }
        private IReadOnlyList<SRoleDimensionPermissionFilter> _filterMembers = new List<SRoleDimensionPermissionFilter>();
    }

    /// <summary>
    /// Abstract filter with a visitor hook: callers use Accept to get a result per concrete filter
    /// kind without type checks, and each subclass must override Accept.
    /// </summary>
    public abstract class SRoleDimensionPermissionFilter
    {
        public abstract T Accept<T>(ISRoleDimensionPermissionFilterVisitor<T> visitor);
        public string DimensionName { get; set; }
        public string HierarchyName { get; set; }
        public string FriendlyName { get; set; }
    }

    public class SRoleDimensionPermissionCubeMemberFilter : SRoleDimensionPermissionFilter
    {
        public string UniqueName { get; set; }

        /// <summary>
        /// Passes this with its static type SRoleDimensionPermissionCubeMemberFilter, so the
        /// compiler binds the visitor's Visit overload for cube member filters; the named set
        /// filter does the same for its own overload.
        /// </summary>
        public override T Accept<T>(ISRoleDimensionPermissionFilterVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public class SRoleDimensionPermissionNamedSetFilter : SRoleDimensionPermissionFilter
    {
        public string FolderPath { get; set; }
        public Guid ResourceId { get; set; }

        public override T Accept<T>(ISRoleDimensionPermissionFilterVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public class SRoleMember
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FriendlyName { get; set; }
        public string MemberType { get; set; }
        public string Provider { get; set; }
    }

    public class SRoleMemberResolutionResult
    {
        public bool CanResolve { get; set; }
        public string Sid { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
    }
    /// <summary>
    /// Both lists start empty; SchemaPermissions has no initializer and is null until set.
    /// </summary>
    public class SRoleModelPermissions
    {
        public SRoleSchemaPermissions SchemaPermissions { get; set; }
        public IList<SRoleDimensionPermissions> DimensionPermissions { get; set; } = new List<SRoleDimensionPermissions>();
        public IList<STableFilterExpression> TableFilterExpressions { get; set; } = new List<STableFilterExpression>();
    }

    public class SRoleSchemaPermissions
    {
        public bool AllAccess { get; set; }
        public IList<string> Modules { get; set; } = new List<string>();
        public IList<SPipelineReference> Pipelines { get; set; } = new List<SPipelineReference>();
    }

    /// <summary>
    /// Uses the same pattern as the connection info classes, an ignored plain value plus an
    /// encrypted JSON value, under the key SqlUserPassword.
    /// </summary>
    public class SRoleWarehouseOptions
    {
        public bool CreateSqlUser { get; set; }
        public bool ShouldUseRoleNameForSqlUserName { get; set; }
        public string SqlUserName { get; set; }

        [JsonIgnore]
        public string SqlUserPassword { get; set; }

        /// <summary>
        /// The getter encrypts SqlUserPassword on every read whatever CreateSqlUser holds, and the
        /// setter decrypts into it on every deserialization.
        /// </summary>
        [JsonProperty("SqlUserPassword")]
        public string EncryptedSqlUserPassword
        {
            get { return SqlUserPassword.Encrypt(EncryptionSettingsProvider.KeyProvider); }
            set { SqlUserPassword = value.Decrypt(EncryptionSettingsProvider.KeyProvider); }
        }

        public bool CreateAdUsers { get; set; }
    }

    public class STableFilterExpression
    {
        public string TableName { get; set; }
        public string DaxFilterExpression { get; set; }
    }

    public class SRowCountAggregation
    {
        public SColumnId ColumnId { get; set; }
        public SDatabaseObjectName Name { get; set; }
        public SDataType DataType { get; set; }
    }

    /// <summary>
    /// Immutable pair whose get-only properties are set only in the constructor. Newtonsoft.Json
    /// can build it by matching the JSON keys value and caption to the constructor parameters, and
    /// because Value is typed object, a read-back value comes as Newtonsoft's own representation of
    /// that JSON rather than the original runtime type.
    /// </summary>
    public class SSettingOptionCaption
    {
        public SSettingOptionCaption(object value, string caption)
        {
            Caption = caption;
            Value = value;
        }

        public string Caption { get; }
        public object Value { get; }
    }

    /// <summary>
    /// Filter node comparing the named source column with Expression, which is one of the three
    /// kinds handled by SSourceClauseExpressionExtensions.
    /// </summary>
    public class SSourceClause : SFilterNode
    {
        public string ColumnName { get; set; }
        public bool Negate { get; set; }
        public SOperatorType Operator { get; set; }
        public SSourceClauseExpression Expression { get; set; }
    }

    public abstract class SSourceClauseExpression
    {
    }

    public static class SSourceClauseExpressionExtensions
    {
        /// <summary>
        /// Same dispatch rule as the other Match methods; Switch below is the void form for callers
        /// that act rather than return a value.
        /// </summary>
        [Pure]
        public static T Match<T>(this SSourceClauseExpression expression,
            [InstantHandle] Func<SColumnSourceClauseExpression, T> column,
            [InstantHandle] Func<SLiteralSourceClauseExpression, T> literal,
            [InstantHandle] Func<SParameterSourceClauseExpression, T> parameter)
        {
            switch (expression)
            {
                case SColumnSourceClauseExpression columnExpression:
                    return column(columnExpression);
                case SLiteralSourceClauseExpression literalExpression:
                    return literal(literalExpression);
                case SParameterSourceClauseExpression parameterExpression:
                    return parameter(parameterExpression);
                default:
                    throw new ArgumentOutOfRangeException(nameof(expression));
            }
        }

        /// <summary>
        /// Runs exactly one action for the runtime type; like Match, null or any other subtype
        /// throws ArgumentOutOfRangeException before any action runs.
        /// </summary>
        public static void Switch(this SSourceClauseExpression expression,
            [InstantHandle] Action<SColumnSourceClauseExpression> column,
            [InstantHandle] Action<SLiteralSourceClauseExpression> literal,
            [InstantHandle] Action<SParameterSourceClauseExpression> parameter)
        {
            switch (expression)
            {
                case SColumnSourceClauseExpression columnExpression:
                    column(columnExpression);
                    break;
                case SLiteralSourceClauseExpression literalExpression:
                    literal(literalExpression);
                    break;
                case SParameterSourceClauseExpression parameterExpression:
                    parameter(parameterExpression);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(expression));
            }
        }
    }

    public class SSourceColumn
    {
        public string ColumnName { get; set; }
        public SSourceDataType DataType { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }

        public bool IsKey { get; set; }

        public bool IsRequired { get; set; }

        public bool IsSystem { get; set; }

        public bool IsRequiredForDeletes { get; set; }
    }

    public class SSourceColumnMapping
    {
        public SSourceMappingColumnReference ForeignKeyColumnReference { get; set; }
        public SSourceMappingColumnReference PrimaryKeyColumnReference { get; set; }
    }

    /// <summary>
    /// Length is null when not given, and TimeZoneId is a plain string id rather than a NodaTime
    /// zone object.
    /// </summary>
    public class SSourceDataType
    {
        public SPrimitiveSourceType PrimitiveType { get; set; }
        public int? Length { get; set; }
        public string TimeZoneId { get; set; }
    }

    public class SSourceMappingColumnReference
    {
        public SColumnId SourceColumnId { get; set; }
        public SDataType SourceColumnDataType { get; set; }
    }

    public class SSourceSchema
    {
        public IList<SSourceColumn> Columns { get; set; } = new List<SSourceColumn>();
    }

    /// <summary>
    /// Tokens starts empty and holds pipeline references, whereas SSqlStatementSettingSummary
    /// stores tokens as plain strings with no initializer.
    /// </summary>
    public class SSqlStatement
    {
        public string Statement { get; set; }
        public IList<SPipelineReference> Tokens { get; set; } = new List<SPipelineReference>();
    }

    public class SSqlStatementSettingSummary
    {
        public string Statement { get; set; }
        public IList<string> Tokens { get; set; }
    }

    public class SDataSourceTableSettings
    {
        public STypeProperties TypeProperties { get; set; }
    }

    /// <summary>
    /// ExplicitTableSelection starts as an empty list; it and AllOtherTablesSelected are stored
    /// independently, and neither property changes the other.
    /// </summary>
    public class SAdditionalTablesSelection
    {
        public bool AllOtherTablesSelected { get; set; }
        public IReadOnlyList<STableId> ExplicitTableSelection { get; set; } = new List<STableId>();
    }

    public class STabularAnalytics
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public string MeasureName { get; set; }
        public string FormatString { get; set; }
        public string DaxExpression { get; set; }
    }

    /// <summary>
    /// Abstract base for the five sealed subclasses below, each pairing Key with a different value
    /// shape.
    /// </summary>
    public abstract class STemplateCalculationSetting
    {
        public string Key { get; set; }
    }

    public sealed class SExpressionTemplateCalculationSetting : STemplateCalculationSetting
    {
        public string Expression { get; set; }
        public IList<SPipelineReference> Tokens { get; set; }
    }

    public sealed class SParameterTemplateCalculationSetting : STemplateCalculationSetting
    {
        public string Value { get; set; }
    }

    public sealed class SColumnTemplateCalculationSetting : STemplateCalculationSetting
    {
        public SColumnReference Value { get; set; }
    }

    public sealed class SEnumTemplateCalculationSetting : STemplateCalculationSetting
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Nests settings: each group holds its own list of settings, which may again contain array
    /// settings, so these types allow a tree of any depth.
    /// </summary>
    public sealed class SArrayTemplateCalculationSetting : STemplateCalculationSetting
    {
        public IList<STemplateCalculationSettingGroup> Groups { get; set; }
    }

    /// <summary>
    /// Settings has no initializer and is null until set or read from JSON.
    /// </summary>
    public sealed class STemplateCalculationSettingGroup
    {
        public Guid Id { get; set; }
        public IList<STemplateCalculationSetting> Settings { get; set; }
    }
}
