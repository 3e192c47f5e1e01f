-- 0004: the activity log (028 ActivityLogRepository over SqlActivityLogRepository: one row per timed activity, pruned
-- in batches by PersistenceCleaner) and the installed content versions (SqlContentRepository: found by id, or by type
-- name, content key and version); and the application log (028 ZentaRelSink bulk-copies its rows by column position,
-- in this column order; SqlApplicationLogRepository reads and prunes it).
IF OBJECT_ID(N'[dbo].[ActivityLog]') IS NULL
CREATE TABLE [dbo].[ActivityLog] (
    [Id] BigInt IDENTITY(1,1) NOT NULL,
    [Task] NVarChar(400) NULL,
    [Details] NVarChar(MAX) NULL,
    [StartTime] DateTimeOffset NOT NULL,
    [EndTime] DateTimeOffset NOT NULL,
    [Duration] Float NOT NULL,
    [UserName] NVarChar(400) NULL,
    [Session] NVarChar(400) NULL,
    [Request] NVarChar(400) NULL,
    [RequestPath] NVarChar(MAX) NULL,
    [WebServerName] NVarChar(400) NULL,
    CONSTRAINT [PK_ActivityLog] PRIMARY KEY ([Id])
);

IF OBJECT_ID(N'[dbo].[InstalledContent]') IS NULL
CREATE TABLE [dbo].[InstalledContent] (
    [Id] UniqueIdentifier NOT NULL,
    [Type] NVarChar(400) NOT NULL,
    [ContentKey] NVarChar(400) NULL,
    [Version] NVarChar(100) NULL,
    [ContentMetadataJson] NVarChar(MAX) NOT NULL,
    [VersionMetadataJson] NVarChar(MAX) NOT NULL,
    [InstalledAt] DateTimeOffset NOT NULL,
    [Data] VarBinary(MAX) NOT NULL,
    CONSTRAINT [PK_InstalledContent] PRIMARY KEY ([Id])
);

IF OBJECT_ID(N'[dbo].[ApplicationLog]') IS NULL
CREATE TABLE [dbo].[ApplicationLog] (
    [Code] Int NOT NULL,
    [Severity] NVarChar(50) NOT NULL,
    [Message] NVarChar(MAX) NULL,
    [DateTime] DateTimeOffset NOT NULL,
    [Details] NVarChar(MAX) NULL,
    [Id] UniqueIdentifier NOT NULL,
    [MessageTemplate] NVarChar(MAX) NULL,
    CONSTRAINT [PK_ApplicationLog] PRIMARY KEY ([Id])
);
