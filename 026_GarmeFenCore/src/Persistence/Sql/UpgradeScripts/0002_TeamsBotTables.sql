-- 0002: tables added after 0001 had run on existing databases (DbUp runs each script name once).

-- Teams bot: its AI notifications and the conversations it knows (028 SqlTeamsAiNotificationRepository,
-- SqlTeamsConversationRepository)
IF OBJECT_ID(N'[dbo].[TeamsAiNotification]') IS NULL
CREATE TABLE [dbo].[TeamsAiNotification] (
    [Id] UniqueIdentifier NOT NULL,
    [ConversationId] NVarChar(400) NOT NULL,
    [UserId] NVarChar(400) NOT NULL,
    [ConditionPrompt] NVarChar(MAX) NOT NULL,
    [SchedulePrompt] NVarChar(MAX) NULL,
    [ScheduleCron] NVarChar(200) NULL,
    [TimeZoneId] NVarChar(200) NOT NULL,
    [EventType] Int NOT NULL,
    [CreatedAt] DateTimeOffset NOT NULL,
    [LastTriggered] DateTimeOffset NULL,
    [LastResult] NVarChar(MAX) NULL,
    [LastConditionMet] Bit NULL,
    [IsActive] Bit NOT NULL,
    [MonitorResourceId] UniqueIdentifier NOT NULL,
    [FirstFailureAt] DateTimeOffset NULL,
    [ConsecutiveFailures] Int NOT NULL,
    CONSTRAINT [PK_TeamsAiNotification] PRIMARY KEY ([Id])
);

IF OBJECT_ID(N'[dbo].[TeamsConversation]') IS NULL
CREATE TABLE [dbo].[TeamsConversation] (
    [ConversationId] NVarChar(400) NOT NULL,
    [BotEnvironment] Int NOT NULL,
    [UserId] NVarChar(400) NOT NULL,
    [LastUpdated] DateTimeOffset NOT NULL,
    CONSTRAINT [PK_TeamsConversation] PRIMARY KEY ([ConversationId])
);
