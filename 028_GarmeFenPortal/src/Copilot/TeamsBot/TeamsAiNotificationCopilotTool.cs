using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Query;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// The attribute text on each public method is the description the chat assistant sees, and the
    /// XML summaries repeat it; edit both together.
    /// </summary>
    [SingleInstance(AsImplementedInterfaces = true)]
    public class TeamsAiNotificationCopilotTool : IToolSource
    {
        readonly ITeamsAiNotificationRepository notificationRepository;
        readonly IUserResourceService resourceService;
        readonly IUserProvider userProvider;
        readonly ITeamsAiNotificationSender notificationSender;
        readonly Func<ITeamsAiNotificationEvaluator> notificationEvaluator;
        
        public TeamsAiNotificationCopilotTool(
            ITeamsAiNotificationRepository notificationRepository,
            IUserResourceService resourceService,
            IUserProvider userProvider,
            ITeamsAiNotificationSender notificationSender,
            Func<ITeamsAiNotificationEvaluator> notificationEvaluator)
        {
            this.notificationRepository = notificationRepository;
            this.resourceService = resourceService;
            this.userProvider = userProvider;
            this.notificationSender = notificationSender;
            this.notificationEvaluator = notificationEvaluator;
        }

        /// <summary>
        /// Create a notification for the user when a specific condition is met.
        /// Supports three types of notifications for eventType:
        /// 1. 'Transitional' (default) - For conditions like 'rise above' or 'fall below', triggers only when condition changes from not met to met (e.g., when value crosses a threshold). Can be triggered by model updates or on schedule.
        /// 2. 'State' - For conditions like 'is above' or 'is below', triggers every time the condition is met during scheduled evaluation (e.g., value remains above threshold). Can be triggered by model updates or on schedule.
        /// 3. 'Periodic' - Sends notification on schedule regardless of condition. Use for regular reports like 'send me sales summary every morning'. Requires a schedule.
        /// The conditionPrompt should be a clear description of what to check.
        /// The schedulePrompt can be specified as a prompt that can be converted as a cron expression.
        /// The scheduleCron should be a valid cron expression (e.g., '0 */1 * * *' for hourly). Schedule is required for Periodic notifications and optional for other notifications.
        /// The timeZoneId specifies the timezone for schedule evaluation. If the user mentions a timezone in their prompt (e.g., 'notify me at 9 AM EST' or 'send report at 8 AM Brisbane time'), extract and use that timezone.
        /// If no timezone is specified in the user's prompt, use the context timezone from the conversation. Common timezone IDs: 'UTC', 'Eastern Standard Time', 'Pacific Standard Time', 'E. Australia Standard Time' (Brisbane).
        /// The monitorResourceId specifies which resource to monitor for updates.
        /// Note: Notifications that fail consistently (evaluation or sending) for an extended period will be automatically disabled and the user will be notified.
        /// </summary>
        [CopilotTool("Create a notification for the user when a specific condition is met.\r\nSupports three types of notifications for eventType:\r\n1. 'Transitional' (default) - For conditions like 'rise above' or 'fall below', triggers only when condition changes from not met to met (e.g., when value crosses a threshold). Can be triggered by model updates or on schedule.\r\n2. 'State' - For conditions like 'is above' or 'is below', triggers every time the condition is met during scheduled evaluation (e.g., value remains above threshold). Can be triggered by model updates or on schedule.\r\n3. 'Periodic' - Sends notification on schedule regardless of condition. Use for regular reports like 'send me sales summary every morning'. Requires a schedule.\r\nThe conditionPrompt should be a clear description of what to check.\r\nThe schedulePrompt can be specified as a prompt that can be converted as a cron expression.\r\nThe scheduleCron should be a valid cron expression (e.g., '0 */1 * * *' for hourly). Schedule is required for Periodic notifications and optional for other notifications.\r\nThe timeZoneId specifies the timezone for schedule evaluation. If the user mentions a timezone in their prompt (e.g., 'notify me at 9 AM EST' or 'send report at 8 AM Brisbane time'), extract and use that timezone.\r\nIf no timezone is specified in the user's prompt, use the context timezone from the conversation. Common timezone IDs: 'UTC', 'Eastern Standard Time', 'Pacific Standard Time', 'E. Australia Standard Time' (Brisbane).\r\nThe monitorResourceId specifies which resource to monitor for updates.\r\nNote: Notifications that fail consistently (evaluation or sending) for an extended period will be automatically disabled and the user will be notified.")]
        public NotificationCreatedResult CreateNotification(string conversationId, string conditionPrompt, Guid monitorResourceId, string schedulePrompt = null, string scheduleCron = null, string eventType = "Transitional", string timeZoneId = "UTC")
        {
            var resourceProperties = resourceService.GetResourceProperties(monitorResourceId);
            if (resourceProperties == null)
            {
                throw new InvalidToolUsageException($"Resource with id {monitorResourceId} not found");
            }

            // Case-insensitive, so "periodic" parses. Enum.TryParse also accepts numeric strings
            // such as "1".
            if (!Enum.TryParse<NotificationEventType>(eventType, true, out var parsedEventType))
            {
                throw new InvalidToolUsageException($"Invalid event type '{eventType}'. Must be 'Transitional', 'State', or 'Periodic'.");
            }

            // Only Periodic requires a cron expression; for the other types the schedule is
            // optional.
            if (parsedEventType == NotificationEventType.Periodic && string.IsNullOrWhiteSpace(scheduleCron))
            {
                throw new InvalidToolUsageException("Schedule is required for Periodic notifications.");
            }

            try
            {
                // Called only to validate the id; an unknown id surfaces as a tool usage error
                // instead of failing later during schedule evaluation.
                var _ = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }
            catch (TimeZoneNotFoundException)
            {
                throw new InvalidToolUsageException($"Invalid timezone '{timeZoneId}'. Please use a valid timezone ID like 'UTC', 'Eastern Standard Time', or 'Pacific Standard Time'.");
            }

            var notification = TeamsAiNotification.Create(
                conversationId, 
                userProvider.User.UserId, 
                conditionPrompt, 
                schedulePrompt, 
                scheduleCron, 
                monitorResourceId, 
                DateTimeOffset.UtcNow,
                parsedEventType,
                timeZoneId
            );
            
            // Only stored after every check above has passed, so a rejected request leaves nothing
            // behind.
            notificationRepository.Add(notification);
            
            var eventTypeDescription = parsedEventType switch
            {
                NotificationEventType.Transitional => "only when the condition changes from false to true",
                NotificationEventType.State => "every time the condition is true",
                NotificationEventType.Periodic => "on schedule when condition is true",
                _ => ""
            };
            
            return new NotificationCreatedResult(
                notification.Id, 
                $"Notification created successfully ({parsedEventType}). You will be notified {eventTypeDescription} when: {conditionPrompt}",
                scheduleCron,
                monitorResourceId
            );
        }

        /// <summary>
        /// List all active notifications for the current user.
        /// </summary>
        [CopilotTool("List all active notifications for the current user.")]
        public List<NotificationSummary> ListNotifications()
        {
            var notifications = notificationRepository.GetByUserId(userProvider.User.UserId);
            return notifications
                .Where(n => n.IsActive)
                .Select(n => new NotificationSummary(
                    n.Id, 
                    n.ConditionPrompt, 
                    n.SchedulePrompt, 
                    n.ScheduleCron,
                    n.EventType, 
                    n.CreatedAt, 
                    n.LastTriggered,
                    n.MonitorResourceId
                ))
                .ToList();
        }

        /// <summary>
        /// Disable a notification by its notificationId. The notification will stop being evaluated.
        /// </summary>
        [CopilotTool("Disable a notification by its notificationId. The notification will stop being evaluated.")]
        public string DisableNotification(Guid notificationId)
        {
            // Disable keeps the record, so it still appears in GetByUserId but is filtered out by
            // ListNotifications.
            var notification = notificationRepository.GetById(notificationId);
            if (notification == null)
            {
                throw new InvalidToolUsageException($"Notification with id {notificationId} not found");
            }

            // Only the owner may change a notification; the id alone is not enough to act on it.
            if (notification.UserId != userProvider.User.UserId)
            {
                throw new InvalidToolUsageException("You can only disable your own notifications");
            }

            notification.IsActive = false;
            notificationRepository.Update(notification);
            
            return $"Notification '{notification.ConditionPrompt}' has been disabled";
        }

        /// <summary>
        /// Delete a notification permanently by its notificationId.
        /// </summary>
        [CopilotTool("Delete a notification permanently by its notificationId.")]
        public string DeleteNotification(Guid notificationId)
        {
            var notification = notificationRepository.GetById(notificationId);
            if (notification == null)
            {
                throw new InvalidToolUsageException($"Notification with id {notificationId} not found");
            }

            if (notification.UserId != userProvider.User.UserId)
            {
                throw new InvalidToolUsageException("You can only delete your own notifications");
            }

            notificationRepository.Delete(notificationId);
            
            return $"Notification '{notification.ConditionPrompt}' has been deleted";
        }

        /// <summary>
        /// Send a test notification that matches the notificationId to verify the notification system is working.
        /// This will evaluate the notification condition and send the result to the user's Teams conversation.
        /// </summary>
        [CopilotTool("Send a test notification that matches the notificationId to verify the notification system is working.\r\nThis will evaluate the notification condition and send the result to the user's Teams conversation.")]
        public async Task<string> TestNotification(Guid notificationId, CancellationToken cancellationToken = default)
        {
            var notification = notificationRepository.GetById(notificationId);
            if (notification == null)
            {
                throw new InvalidToolUsageException($"Notification with id {notificationId} not found");
            }

            if (notification.UserId != userProvider.User.UserId)
            {
                throw new InvalidToolUsageException("You can only test your own notifications");
            }

            // A fresh evaluator is resolved from the factory for each test.
            var evaluationResult = await notificationEvaluator.Invoke().Evaluate(notification, cancellationToken);
            
            if (evaluationResult.Error != null)
            {
                // Evaluation errors are returned as text, not thrown, and nothing is sent.
                return $"Test notification failed: {evaluationResult.Error}";
            }

            // Sent whether or not the condition is met, so a test always produces a message when
            // evaluation succeeds; this does not update LastTriggered here.
            await notificationSender.SendNotification(notification, evaluationResult, cancellationToken);
            
            return $"Test notification sent successfully to conversation {notification.ConversationId}. Condition: '{notification.ConditionPrompt}', Result: {(evaluationResult.IsConditionMet ? "Condition met" : "Condition not met")}";
        }
    }
}
