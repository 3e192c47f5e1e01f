using System.ComponentModel;
using Autofac.AttributeExtensions;
using Microsoft.Extensions.AI;
using NCrontab;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.Notifications;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources;
using GarmeFen.Resources.CellSets;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot.Notifications;

/// <summary>
/// A tool source that provides tools for managing AI notifications
/// </summary>
/// <param name="notificationRepository">Reference for the <see cref="IAINotificationRepository"/> singleton</param>
/// <param name="resourceResolver">Reference for the <see cref="ICopilotResourceResolver"/> singleton</param>
/// <param name="notificationEvaluator">Reference for the <see cref="IAINotificationEvaluator"/> singleton</param>
/// <param name="copilotAccess">Reference for the <see cref="ICopilotAccessLevels"/> singleton</param>
/// <param name="timeZoneProvider">Reference for the <see cref="ITimeZoneProvider"/> singleton</param>
[SingleInstance(As = [typeof(ICopilotToolSource)])]
public class AINotificationTools(IAINotificationRepository notificationRepository, ICopilotResourceResolver resourceResolver, IAINotificationEvaluator notificationEvaluator, ICopilotAccessLevels copilotAccess, ITimeZoneProvider timeZoneProvider) : ICopilotToolSource
{
    private readonly IAINotificationRepository _notificationRepository = notificationRepository;
    private readonly ICopilotResourceResolver _resourceResolver = resourceResolver;
    private readonly IAINotificationEvaluator _notificationEvaluator = notificationEvaluator;
    private readonly ICopilotAccessLevels _copilotAccess = copilotAccess;
    private readonly ITimeZoneProvider _timeZoneProvider = timeZoneProvider;

    /// <summary>
    /// The provided tools
    /// </summary>
    public CopilotTool[] Tools
    {
        // A new tool instance is built on each read of this property, since each tool property
        // creates a fresh CopilotTool.
        get => [CreateNotificationTool, ListUserNotificationsTool, ListNotificationsForConversationTool, DeleteNotificationTool, EnableNotificationTool, TestNotificationTool];
    }

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="CreateNotification(CopilotContext, Guid, string, AINotificationConditionType, string?)"/>.
    /// </summary>
    private CopilotTool CreateNotificationTool
    {
        get => new(CreateNotification)
        {
            Caption = static (_, _) => CopilotText.Tool_CreateNotification,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Creates a new AI notification
    /// </summary>
    /// <param name="context">Reference for the current <see cref="CopilotContext"/></param>
    /// <param name="resourceId">Unique identifier of the <see cref="Analysis"/> report</param>
    /// <param name="conditionPrompt">An AI prompt to evaluate the condition of the notification</param>
    /// <param name="conditionType">Specifies the type of condition to evaluate for notifications</param>
    /// <param name="schedule">A cron expression specifying the schedule for notification occurrences</param>
    internal void CreateNotification(CopilotContext context, Guid resourceId, string conditionPrompt, AINotificationConditionType conditionType, [Description("cron expression")] string? schedule = null)
    {
        // The user's time zone is resolved first, so an unknown zone id fails the call before the
        // schedule or report is checked.
        string bclTimeZoneId = ResolveBclTimeZoneId(context.UserTimeZoneId);

        // A schedule is optional only for non-state conditions; a State notification without a
        // cron expression is rejected, while other condition types may omit it.
        if (schedule is not null)
            ValidateCronExpression(schedule);

        else if (conditionType is AINotificationConditionType.State)
            throw new InvalidToolUsageException("State notifications must specify a schedule.");

        //  Make sure the report can be used with copilot
        if (!_resourceResolver.Resolve<Analysis>(context, new ResourceIdentifier { ResourceId = resourceId }).Properties.CopilotEnabled)
            throw new InvalidToolUsageException("Specified analysis report is not enabled for AI access.");

        // The conversation and Teams environment are taken from the calling context, so the
        // notification posts back to the conversation it was created in.
        AINotificationConfig notificationConfig = new()
        {
            ResourceId = resourceId,
            UserId = context.User.UserId,
            Environment = context.TeamsEnvironment,
            TeamsConversationId = context.TeamsConversationId,
            ConditionPrompt = conditionPrompt,
            ConditionType = conditionType,
            Schedule = schedule,
            TimeZoneId = bclTimeZoneId
        };

        // No duplicate check is made; creating the same notification twice stores two
        // configurations.
        _notificationRepository.AddConfig(notificationConfig);
    }

    /// <summary>
    /// Validates that a cron expression is properly formatted
    /// </summary>
    /// <param name="schedule">Cron expression to be validated</param>
    private static void ValidateCronExpression(string schedule)
    {
        // Only the format is checked here; the parsed schedule is discarded and the original
        // string is stored as given.
        try
        {
            CrontabSchedule.Parse(schedule);
        }
        catch (CrontabException ex)
        {
            // Parse errors are rethrown as tool-usage errors so the message reaches the assistant
            // rather than surfacing as an internal failure.
            throw new InvalidToolUsageException(ex.Message);
        }
    }

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="ListUserNotifications(CopilotContext)"/>.
    /// </summary>
    private CopilotTool ListUserNotificationsTool
    {
        get => new(ListUserNotifications)
        {
            Caption = static (_, _) => CopilotText.Tool_ListUserNotifications,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Returns all AI notifications registered with the current user
    /// </summary>
    /// <param name="context">The current <see cref="CopilotContext"/></param>
    internal IEnumerable<AINotificationConfig> ListUserNotifications(CopilotContext context) =>
         _notificationRepository.GetConfigsByUserId(context.User.UserId);

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="ListNotificationsForConversation(CopilotContext)"/>.
    /// </summary>
    private CopilotTool ListNotificationsForConversationTool
    {
        get => new(ListNotificationsForConversation)
        {
            Caption = static (_, _) => CopilotText.Tool_ListNotificationsForConversation,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Returns all AI notifications registered with the current conversation
    /// </summary>
    /// <param name="context">The current <see cref="CopilotContext"/></param>
    internal IEnumerable<AINotificationConfig> ListNotificationsForConversation(CopilotContext context) =>
        _notificationRepository.GetConfigsByConversation(context.TeamsConversationId);

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="DeleteNotification(Guid, CopilotContext)"/>.
    /// </summary>
    private CopilotTool DeleteNotificationTool
    {
        get => new(DeleteNotification)
        {
            Caption = static (_, _) => CopilotText.Tool_DeleteNotification,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Deletes an AI notification
    /// </summary>
    /// <param name="configId">Unique identifier of the <see cref="AINotificationConfig"/> to be deleted</param>
    /// <param name="context">Reference for the current <see cref="CopilotContext"/></param>
    internal void DeleteNotification(Guid configId, CopilotContext context)
    {
        //  Make sure the user has access to delete it (either they own it, or they are deleting it from the same conversation)
        AINotificationConfig config = GetExistingConfig(configId);
        // Deletion is allowed to the owner or to anyone in the conversation the notification posts
        // to; enabling and testing below are restricted to the owner only.
        if (config.UserId == context.User.UserId || config.TeamsConversationId == context.TeamsConversationId)
            _notificationRepository.DeleteConfig(configId);

        else
            throw new InvalidToolUsageException("User does not have permission to delete the specified notification configuration.");
    }

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="EnableNotification(Guid, CopilotContext)"/>.
    /// </summary>
    private CopilotTool EnableNotificationTool
    {
        get => new(EnableNotification)
        {
            Caption = static (_, _) => CopilotText.Tool_EnableNotification,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Enables an AI notification
    /// </summary>
    /// <param name="configId">Unique identifier of the <see cref="AINotificationConfig"/> to be enabled</param>
    /// <param name="context">Reference for the current <see cref="CopilotContext"/></param>
    internal void EnableNotification(Guid configId, CopilotContext context)
    {
        AINotificationConfig config = GetExistingConfig(configId);
        if (config.UserId == context.User.UserId)
        {
            // Clearing Disabled re-enables the notification; the record copy keeps every other
            // field unchanged.
            AINotificationConfig newConfig = config with { Disabled = null };
            _notificationRepository.UpdateConfig(newConfig);
        }
        else
            throw new InvalidToolUsageException("Users can only enable their own notifications.");
    }

    /// <summary>
    /// <see cref="CopilotTool"/> instance for <see cref="TestNotification(Guid, CopilotContext, CancellationToken)"/>.
    /// </summary>
    private CopilotTool TestNotificationTool
    {
        get => new(TestNotification)
        {
            Caption = static (_, _) => CopilotText.Tool_TestNotification,
            ShouldInclude = CanUseNotificationTools
        };
    }

    /// <summary>
    /// Tests an AI notification
    /// </summary>
    /// <param name="configId">Unique identifier of the <see cref="AINotificationConfig"/> to be tested</param>
    /// <param name="context">Reference for the current <see cref="CopilotContext"/></param>
    internal async Task TestNotification(Guid configId, CopilotContext context, CancellationToken cancellationToken)
    {
        AINotificationConfig config = GetExistingConfig(configId);
        // Testing runs the evaluator on demand for the owner only, independent of the schedule.
        if (config.UserId == context.User.UserId)
            await _notificationEvaluator.TestEvaluate(config, cancellationToken).ConfigureAwait(false);

        else
            throw new InvalidToolUsageException("Users can only test their own notifications.");
    }


    /// <summary>
    /// Every tool shares this gate: it requires full assistant access and a Teams environment that
    /// is not Disabled, so with Teams off none of these tools is offered.
    /// </summary>
    private bool CanUseNotificationTools(CopilotContext context) =>
        _copilotAccess.HasFullAccess && context.TeamsEnvironment != TeamsBotEnvironment.Disabled;

    /// <summary>
    /// A missing configuration becomes a tool-usage error, so callers can rely on a non-null
    /// result.
    /// </summary>
    private AINotificationConfig GetExistingConfig(Guid configId) =>
        _notificationRepository.GetConfigById(configId)
        ?? throw new InvalidToolUsageException("Specified notification configuration does not exist.");

    /// <summary>
    /// The incoming id is treated as a TZDB (IANA) id and must be known to NodaTime; it is then
    /// converted to the BCL id that is stored with the notification.
    /// </summary>
    private string ResolveBclTimeZoneId(string timeZoneId)
    {
        NodaTime.DateTimeZone nodaTimeZone = NodaTime.DateTimeZoneProviders.Tzdb.GetZoneOrNull(timeZoneId)
            ?? throw new InvalidToolUsageException("Unknown time zone: " + timeZoneId);

        return (string)_timeZoneProvider.ToBclTimeZone(nodaTimeZone);
    }
}
