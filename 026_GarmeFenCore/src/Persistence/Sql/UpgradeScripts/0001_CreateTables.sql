-- Creates the portal database's tables: one for each entity class that PelvazoDBDataContext maps
-- (GarmeFen.Core.Persistence.Sql), with the columns and keys their [Column] attributes give.
-- Each table is created only when it isn't there yet.

-- Permalink
IF OBJECT_ID(N'[dbo].[Permalink]') IS NULL
CREATE TABLE [dbo].[Permalink] (
    [LinkId] NChar(8) NOT NULL,
    [ResourceId] UniqueIdentifier NOT NULL,
    [OrganizationId] UniqueIdentifier NOT NULL,
    [CreatedAt] DateTimeOffset NOT NULL,
    [SlicersEnabled] Bit NOT NULL,
    [Slug] NVarChar(500) NOT NULL,
    [CreatedBy] NVarChar(200) NOT NULL,
    [RunAs] NVarChar(200) NULL,
    [ExplorationEnabled] Bit NOT NULL,
    CONSTRAINT [PK_Permalink] PRIMARY KEY ([LinkId])
);

-- ResourceHistory
IF OBJECT_ID(N'[dbo].[ResourceHistory]') IS NULL
CREATE TABLE [dbo].[ResourceHistory] (
    [ResourceId] UniqueIdentifier NOT NULL,
    [ParentId] UniqueIdentifier NOT NULL,
    [XmlSnapshot] Xml NOT NULL,
    [ResourceProperties] Xml NOT NULL,
    [OrganizationId] UNIQUEIDENTIFIER NOT NULL,
    [ResourceName] NVARCHAR(MAX) NULL,
    [SavedTime] DATETIME NOT NULL,
    [ResourceHistoryId] INT NOT NULL IDENTITY(1,1),
    CONSTRAINT [PK_ResourceHistory] PRIMARY KEY ([ResourceHistoryId])
);

-- DataGateway
IF OBJECT_ID(N'[dbo].[DataGateways]') IS NULL
CREATE TABLE [dbo].[DataGateways] (
    [Id] UniqueIdentifier NOT NULL,
    [Name] NVarChar(MAX) NOT NULL,
    [Token] NVarChar(MAX) NOT NULL,
    [OrganizationId] UniqueIdentifier NOT NULL,
    [UpgradeCode] UniqueIdentifier NOT NULL,
    [MachineName] NVarChar(MAX) NOT NULL,
    [ConnectionInformation] NVarChar(MAX) NOT NULL,
    [IsConnected] Bit NOT NULL,
    [LastConnected] DateTime NOT NULL,
    [ApiVersion] NVarChar(4000) NULL,
    [Version] NVarChar(4000) NULL,
    [InstallationId] UniqueIdentifier NULL,
    [ShowMultipleMachineWarning] Bit NOT NULL,
    CONSTRAINT [PK_DataGateways] PRIMARY KEY ([Id])
);

-- Cache
IF OBJECT_ID(N'[dbo].[Cache]') IS NULL
CREATE TABLE [dbo].[Cache] (
    [Region] NVARCHAR(450) NOT NULL,
    [Key] NVARCHAR(450) NOT NULL,
    [Value] VARBINARY(MAX) NOT NULL,
    [ExpirationMode] NVARCHAR(MAX) NOT NULL,
    [CreatedTime] DATETIME NOT NULL,
    [ExpirationTimeout] FLOAT NOT NULL,
    [LastAccessedTime] DATETIME NOT NULL,
    [ValueType] NVARCHAR(MAX) NOT NULL,
    CONSTRAINT [PK_Cache] PRIMARY KEY ([Region], [Key])
);

-- ApiUser
IF OBJECT_ID(N'[dbo].[ApiUsers]') IS NULL
CREATE TABLE [dbo].[ApiUsers] (
    [Id] UniqueIdentifier NOT NULL,
    [PasswordHash] VARBINARY(MAX) NOT NULL,
    [Salt] VARBINARY(MAX) NOT NULL,
    [Iterations] Int NOT NULL,
    [Username] NVARCHAR(200) NOT NULL,
    [DisplayName] NVARCHAR(200) NOT NULL,
    [OrganizationId] UNIQUEIDENTIFIER NOT NULL,
    [Password] NVARCHAR(200) NULL,
    CONSTRAINT [PK_ApiUsers] PRIMARY KEY ([Id])
);

-- Language
IF OBJECT_ID(N'[dbo].[Language]') IS NULL
CREATE TABLE [dbo].[Language] (
    [LanguageName] NVarChar(50) NOT NULL,
    [ResourceTextXml] Xml NOT NULL,
    CONSTRAINT [PK_Language] PRIMARY KEY ([LanguageName])
);

-- EnumStore
IF OBJECT_ID(N'[dbo].[EnumStore]') IS NULL
CREATE TABLE [dbo].[EnumStore] (
    [SourcePipelineId] UNIQUEIDENTIFIER NOT NULL,
    [EnumValue] NVARCHAR(450) NOT NULL,
    [EnumCaption] NVARCHAR(MAX) NOT NULL,
    [ModelResourceId] UNIQUEIDENTIFIER NOT NULL,
    [EnumDataType] NVARCHAR(MAX) NOT NULL,
    CONSTRAINT [PK_EnumStore] PRIMARY KEY ([SourcePipelineId], [EnumValue])
);

-- OAuthTokens
IF OBJECT_ID(N'[dbo].[OAuthTokens]') IS NULL
CREATE TABLE [dbo].[OAuthTokens] (
    [Id] UniqueIdentifier NOT NULL,
    [TokenName] NVarChar(MAX) NULL,
    [AccessToken] NVarChar(MAX) NULL,
    [AccessTokenExpiresInSeconds] Int NULL,
    [RefreshToken] NVarChar(MAX) NULL,
    [RefreshTokenExpiresInSeconds] Int NULL,
    [ReceivedTime] DateTimeOffset NULL,
    [AuthenticatedUser] NVarChar(MAX) NULL,
    [CreatedAt] DateTimeOffset NOT NULL,
    [CreatedBy] NVarChar(MAX) NOT NULL,
    [ResourceType] NVarChar(MAX) NOT NULL,
    [AuthenticatedSettings] NVarChar(MAX) NULL,
    [OAuthVersion] NVarChar(MAX) NULL,
    [AuthenticationStatus] NVarChar(20) NOT NULL,
    [CodeVerifier] NVarChar(MAX) NULL,
    CONSTRAINT [PK_OAuthTokens] PRIMARY KEY ([Id])
);

-- TechnicalProcessLog
IF OBJECT_ID(N'[dbo].[TechnicalProcessLog]') IS NULL
CREATE TABLE [dbo].[TechnicalProcessLog] (
    [Id] UniqueIdentifier NOT NULL,
    [TaskId] UniqueIdentifier NOT NULL,
    [Timestamp] DateTime NOT NULL,
    [LogEventJson] NVarchar(MAX) NOT NULL,
    [ResourceId] UniqueIdentifier NOT NULL,
    CONSTRAINT [PK_TechnicalProcessLog] PRIMARY KEY ([Id])
);

-- SimpleLog
IF OBJECT_ID(N'[dbo].[SimpleLog]') IS NULL
CREATE TABLE [dbo].[SimpleLog] (
    [TaskId] UniqueIdentifier NOT NULL,
    [Attempt] Int NOT NULL,
    [Timestamp] DateTimeOffset NOT NULL,
    [FullSnapshot] NVarchar(MAX) NOT NULL,
    [GeneratedLogMessage] NVarchar(MAX) NOT NULL,
    CONSTRAINT [PK_SimpleLog] PRIMARY KEY ([TaskId], [Attempt])
);

-- Checkpoint
IF OBJECT_ID(N'[dbo].[Checkpoint]') IS NULL
CREATE TABLE [dbo].[Checkpoint] (
    [CheckpointId] INT NOT NULL IDENTITY(1,1),
    [CreatedTime] DATETIMEOFFSET NOT NULL,
    [Name] NVARCHAR(MAX) NOT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [CreatedBy] NVARCHAR(MAX) NULL,
    [ModifiedTime] DATETIMEOFFSET NOT NULL,
    [ModifiedBy] NVARCHAR(MAX) NULL,
    [RootResourceId] UNIQUEIDENTIFIER NOT NULL,
    [Source] NVARCHAR(MAX) NOT NULL,
    CONSTRAINT [PK_Checkpoint] PRIMARY KEY ([CheckpointId])
);

-- CheckpointResourceHistoryLink
IF OBJECT_ID(N'[dbo].[CheckpointResourceHistoryLink]') IS NULL
CREATE TABLE [dbo].[CheckpointResourceHistoryLink] (
    [CheckpointId] INT NOT NULL,
    [ResourceHistoryId] INT NOT NULL,
    [CheckpointsResourceHistoryLinkId] INT NOT NULL IDENTITY(1,1),
    CONSTRAINT [PK_CheckpointResourceHistoryLink] PRIMARY KEY ([CheckpointsResourceHistoryLinkId])
);

-- PicklistStore
IF OBJECT_ID(N'[dbo].[PicklistStore]') IS NULL
CREATE TABLE [dbo].[PicklistStore] (
    [SourcePipelineId] UNIQUEIDENTIFIER NOT NULL,
    [PicklistValue] NVARCHAR(450) NOT NULL,
    [PicklistCaption] NVARCHAR(MAX) NOT NULL,
    [ModelResourceId] UNIQUEIDENTIFIER NOT NULL,
    [PicklistDataType] NVARCHAR(MAX) NOT NULL,
    CONSTRAINT [PK_PicklistStore] PRIMARY KEY ([SourcePipelineId], [PicklistValue])
);

-- WatchHistory
IF OBJECT_ID(N'[dbo].[WatchHistory]') IS NULL
CREATE TABLE [dbo].[WatchHistory] (
    [WatchId] NVARCHAR(450) NOT NULL,
    [UserId] NVARCHAR(450) NOT NULL,
    [WatchedDate] DATETIMEOFFSET NOT NULL,
    CONSTRAINT [PK_WatchHistory] PRIMARY KEY ([WatchId], [UserId])
);

-- Resource
IF OBJECT_ID(N'[dbo].[Resource]') IS NULL
CREATE TABLE [dbo].[Resource] (
    [ResourceId] UniqueIdentifier NOT NULL,
    [ParentId] UniqueIdentifier NOT NULL,
    [PolicyId] UniqueIdentifier NOT NULL,
    [PolicyRoot] Bit NOT NULL,
    [ResourceType] NVarChar(200) NOT NULL,
    [ResourceName] NVarChar(MAX) NULL,
    [ResourceXml] Xml NOT NULL,
    [ResourceProperties] Xml NOT NULL,
    [Deleted] Bit NOT NULL,
    [Version] rowversion NOT NULL,
    CONSTRAINT [PK_Resource] PRIMARY KEY ([ResourceId])
);

-- Config
IF OBJECT_ID(N'[dbo].[Config]') IS NULL
CREATE TABLE [dbo].[Config] (
    [ConfigKey] NVarChar(200) NOT NULL,
    [ConfigValue] NVarChar(MAX) NULL,
    CONSTRAINT [PK_Config] PRIMARY KEY ([ConfigKey])
);

-- OrganizationSetting
IF OBJECT_ID(N'[dbo].[OrganizationSetting]') IS NULL
CREATE TABLE [dbo].[OrganizationSetting] (
    [OrganizationId] UniqueIdentifier NOT NULL,
    [ConfigKey] NVarChar(200) NOT NULL,
    [ConfigValue] NVarChar(MAX) NULL,
    CONSTRAINT [PK_OrganizationSetting] PRIMARY KEY ([OrganizationId], [ConfigKey])
);

-- DeletedResourceHistory
IF OBJECT_ID(N'[dbo].[DeletedResourceHistory]') IS NULL
CREATE TABLE [dbo].[DeletedResourceHistory] (
    [DeletedResourceHistoryId] INT NOT NULL IDENTITY(1,1),
    [PriorResourceHistoryId] Int NOT NULL,
    [ResourceId] UniqueIdentifier NOT NULL,
    [DeletedTime] DateTime NOT NULL,
    [DeletedBy] NVarChar(200) NULL,
    CONSTRAINT [PK_DeletedResourceHistory] PRIMARY KEY ([DeletedResourceHistoryId])
);


-- PublicationHistory
IF OBJECT_ID(N'[dbo].[PublicationHistory]') IS NULL
CREATE TABLE [dbo].[PublicationHistory] (
    [PublicationHistoryId] INT NOT NULL IDENTITY(1,1),
    [PublicationId] UniqueIdentifier NOT NULL,
    [Recipient] NVarChar(MAX) NULL,
    [Timestamp] DateTime NOT NULL,
    [Status] Int NOT NULL,
    [Details] Xml NULL,
    CONSTRAINT [PK_PublicationHistory] PRIMARY KEY ([PublicationHistoryId])
);

-- Queue
IF OBJECT_ID(N'[dbo].[Queue]') IS NULL
CREATE TABLE [dbo].[Queue] (
    [QueueId] INT NOT NULL IDENTITY(1,1),
    [QueueData] Xml NOT NULL,
    [Timestamp] DateTime NOT NULL,
    [ResourceId] UniqueIdentifier NULL,
    [TaskId] UniqueIdentifier NOT NULL,
    [WorkItemType] NVarChar(200) NOT NULL,
    [Attempts] Int NOT NULL,
    CONSTRAINT [PK_Queue] PRIMARY KEY ([QueueId])
);

-- AI notifications (Teams): configurations and their evaluation runs (SqlAINotificationRepository)
IF OBJECT_ID(N'[dbo].[AINotificationConfig]') IS NULL
CREATE TABLE [dbo].[AINotificationConfig] (
    [Id] UniqueIdentifier NOT NULL,
    [TeamsConversationId] NVarChar(400) NOT NULL,
    [UserId] NVarChar(400) NOT NULL,
    [ResourceId] UniqueIdentifier NOT NULL,
    [Created] DateTimeOffset NOT NULL,
    [LastChecked] DateTimeOffset NULL,
    [Disabled] DateTimeOffset NULL,
    [Environment] NVarChar(50) NOT NULL,
    [ConditionType] NVarChar(50) NOT NULL,
    [ConditionPrompt] NVarChar(MAX) NOT NULL,
    [Schedule] NVarChar(200) NULL,
    [TimeZoneId] NVarChar(200) NOT NULL,
    CONSTRAINT [PK_AINotificationConfig] PRIMARY KEY ([Id])
);

IF OBJECT_ID(N'[dbo].[AINotificationEvaluation]') IS NULL
CREATE TABLE [dbo].[AINotificationEvaluation] (
    [EvaluationId] INT NOT NULL IDENTITY(1,1),
    [ConfigId] UniqueIdentifier NOT NULL,
    [RunAt] DateTimeOffset NOT NULL,
    [ConditionMet] Bit NULL,
    [Error] NVarChar(MAX) NULL,
    CONSTRAINT [PK_AINotificationEvaluation] PRIMARY KEY ([EvaluationId]),
    CONSTRAINT [FK_AINotificationEvaluation_AINotificationConfig] FOREIGN KEY ([ConfigId]) REFERENCES [dbo].[AINotificationConfig] ([Id]) ON DELETE CASCADE
);

IF OBJECT_ID(N'[dbo].[WebFarmStatus]') IS NULL
CREATE TABLE [dbo].[WebFarmStatus] (
    [Node] NVarChar(256) NOT NULL,
    [Statuses] NVarChar(MAX) NULL,
    [Timestamp] DateTime NOT NULL,
    CONSTRAINT [PK_WebFarmStatus] PRIMARY KEY ([Node])
);

IF OBJECT_ID(N'[dbo].[Organization]') IS NULL
CREATE TABLE [dbo].[Organization] (
    [OrganizationId] UniqueIdentifier NOT NULL,
    [OrganizationName] NVarChar(MAX) NULL,
    [OrganizationXml] Xml NOT NULL,
    CONSTRAINT [PK_Organization] PRIMARY KEY ([OrganizationId])
);

IF OBJECT_ID(N'[dbo].[Policy]') IS NULL
CREATE TABLE [dbo].[Policy] (
    [PolicyId] UniqueIdentifier NOT NULL,
    [PolicyXml] Xml NOT NULL,
    CONSTRAINT [PK_Policy] PRIMARY KEY ([PolicyId])
);

IF OBJECT_ID(N'[dbo].[Role]') IS NULL
CREATE TABLE [dbo].[Role] (
    [RoleId] UniqueIdentifier NOT NULL,
    [RoleXml] Xml NOT NULL,
    CONSTRAINT [PK_Role] PRIMARY KEY ([RoleId])
);

IF OBJECT_ID(N'[dbo].[Profile]') IS NULL
CREATE TABLE [dbo].[Profile] (
    [ProfileId] UniqueIdentifier NOT NULL,
    [OrganizationId] UniqueIdentifier NULL,
    [ProfileXml] Xml NOT NULL,
    CONSTRAINT [PK_Profile] PRIMARY KEY ([ProfileId])
);

IF OBJECT_ID(N'[dbo].[LicenseReport]') IS NULL
CREATE TABLE [dbo].[LicenseReport] (
    [LicenseReportId] BigInt IDENTITY(1,1) NOT NULL,
    [Timestamp] DateTimeOffset NOT NULL,
    [IsLicensed] Bit NOT NULL,
    CONSTRAINT [PK_LicenseReport] PRIMARY KEY ([LicenseReportId])
);

-- Cube queries that ran longer than the default query timeout (SqlLongRunningCubeQueryRepository)
IF OBJECT_ID(N'[dbo].[LongRunningCubeQuery]') IS NULL
CREATE TABLE [dbo].[LongRunningCubeQuery] (
    [LongRunningCubeQueryId] BigInt IDENTITY(1,1) NOT NULL,
    [ResourceId] UniqueIdentifier NOT NULL,
    [ResourceLastModifiedUtc] DateTime NOT NULL,
    [ResourceName] NVARCHAR(400) NOT NULL,
    [ResourceType] NVARCHAR(200) NOT NULL,
    [ElapsedSeconds] Int NOT NULL,
    [RecordedAtUtc] DateTime NOT NULL,
    CONSTRAINT [PK_LongRunningCubeQuery] PRIMARY KEY ([LongRunningCubeQueryId])
);

-- The background tasks' message logs, one row per message (SqlMessageRepository)
IF OBJECT_ID(N'[dbo].[TaskMessage]') IS NULL
CREATE TABLE [dbo].[TaskMessage] (
    [MessageId] UniqueIdentifier NOT NULL,
    [TaskId] UniqueIdentifier NOT NULL,
    [ParentId] UniqueIdentifier NOT NULL,
    [Timestamp] DateTime NOT NULL,
    [IsStatusMessage] Bit NOT NULL,
    [MessageJson] NVARCHAR(MAX) NOT NULL,
    [Sequence] BIGINT IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_TaskMessage] PRIMARY KEY ([MessageId])
);
