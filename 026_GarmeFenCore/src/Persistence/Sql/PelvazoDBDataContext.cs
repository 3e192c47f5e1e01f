/*
 * Opens LINQ to SQL access over either a connection string or a connection that already exists.
 * The entity-to-table mapping is read from the attributes on the entity classes, and callers reach
 * the rows through the typed table properties.
 */
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The LINQ to SQL context of the portal database: one table property for each mapped entity
    /// class of this namespace (the tables the DbUp scripts under UpgradeScripts create).
    /// </summary>
    public class PelvazoDBDataContext : DataContext
    {
        /// <summary>
        /// One static AttributeMappingSource is shared by every context, so the attribute mapping
        /// is built once and reused rather than rebuilt for each new context.
        /// </summary>
        private static readonly MappingSource MappingSource = new AttributeMappingSource();

        /// <summary>
        /// With a connection string, LINQ to SQL opens and closes its own connection as queries
        /// run.
        /// </summary>
        public PelvazoDBDataContext(string connection) : base(connection, MappingSource) { }

        /// <summary>
        /// Runs on a connection the caller created and passed in.
        /// </summary>
        public PelvazoDBDataContext(IDbConnection connection) : base(connection, MappingSource) { }

        /// <summary>
        /// Each property calls GetTable on every read, which returns the context's table for that
        /// entity type. A type without a Table attribute fails there, so a new entity needs that
        /// attribute before it gets a property.
        /// </summary>
        public Table<Resource> Resources => GetTable<Resource>();
        public Table<ResourceHistory> ResourceHistories => GetTable<ResourceHistory>();
        public Table<DeletedResourceHistory> DeletedResourceHistories => GetTable<DeletedResourceHistory>();
        public Table<Checkpoint> Checkpoints => GetTable<Checkpoint>();
        public Table<CheckpointResourceHistoryLink> CheckpointResourceHistoryLinks => GetTable<CheckpointResourceHistoryLink>();
        public Table<Config> Configs => GetTable<Config>();
        public Table<OrganizationSetting> OrganizationSettings => GetTable<OrganizationSetting>();
        public Table<Language> Languages => GetTable<Language>();
        public Table<Permalink> Permalinks => GetTable<Permalink>();
        public Table<ApiUser> ApiUsers => GetTable<ApiUser>();
        public Table<DataGateway> DataGateways => GetTable<DataGateway>();
        public Table<Cache> Caches => GetTable<Cache>();
        public Table<EnumStore> EnumStore => GetTable<EnumStore>();
        public Table<OAuthTokens> OAuthTokens => GetTable<OAuthTokens>();
        public Table<TechnicalProcessLog> TechnicalProcessLogs => GetTable<TechnicalProcessLog>();
        public Table<SimpleLog> SimpleLogs => GetTable<SimpleLog>();
        public Table<PicklistStore> PicklistStores => GetTable<PicklistStore>();
        public Table<WatchHistory> WatchHistories => GetTable<WatchHistory>();
        public Table<PublicationHistory> PublicationHistories => GetTable<PublicationHistory>();
        public Table<Queue> Queues => GetTable<Queue>();
        /// <summary>
        /// The Table attributes map AINotificationConfig and AINotificationEvaluation to
        /// dbo.AINotificationConfig and dbo.AINotificationEvaluation.
        /// </summary>
        public Table<AINotificationConfig> AINotificationConfigs => GetTable<AINotificationConfig>();
        public Table<AINotificationEvaluation> AINotificationEvaluations => GetTable<AINotificationEvaluation>();
        public Table<TeamsAiNotification> TeamsAiNotifications => GetTable<TeamsAiNotification>();
        public Table<TeamsConversation> TeamsConversations => GetTable<TeamsConversation>();
        public Table<WebFarmStatus> WebFarmStatus => GetTable<WebFarmStatus>();
        public Table<StoredOrganization> Organizations => GetTable<StoredOrganization>();
        public Table<StoredPolicy> Policies => GetTable<StoredPolicy>();
        public Table<StoredRole> Roles => GetTable<StoredRole>();
        public Table<StoredProfile> Profiles => GetTable<StoredProfile>();
        /// <summary>
        /// ActivityLog maps to dbo.ActivityLog, and the database fills its BigInt identity Id on
        /// insert.
        /// </summary>
        public Table<ActivityLog> ActivityLogs => GetTable<ActivityLog>();
        public Table<StoredContent> InstalledContents => GetTable<StoredContent>();
    }
}
