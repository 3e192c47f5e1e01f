/*
 * Runs as a repeated background task that, every configured number of minutes, evaluates the
 * active Teams AI notifications whose trigger is due and sends those that should notify. Run is
 * gated by a feature switch and by copilot data access. EvaluateScheduledNotifications walks the
 * active notifications one at a time, and each one goes through AutoDisablingOnError, which wraps
 * EvaluateAndNotifyCore. The notification object is changed in memory (last result, condition
 * state, trigger time, failure counters) and saved with notificationRepository.Update. Failures
 * are measured by the time since the first one in a row, and once that reaches the threshold the
 * notification is deactivated and the user is told.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Http;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Text;
using Pelvazo.Threading;
using Pelvazo.Time;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    /// <summary>
    /// Background service that evaluates and executes notification triggers.
    /// </summary>
    [SingleInstance(As = [typeof(TeamsAiNotificationSchedulerService), typeof(IRepeatedTask)])]
    public class TeamsAiNotificationSchedulerService(
        ITeamsAiNotificationRepository notificationRepository,
        ITeamsAiNotificationEvaluator teamsAiNotificationEvaluator,
        ITeamsAiNotificationSender teamsAiNotificationSender,
        TeamsNotificationAutoDisableThresholdMinutes autoDisableThresholdMinutes,
        TeamsNotificationEvaluationIntervalMinutes evaluationIntervalMinutes,
        ITeamsAiNotificationTriggerChecker scheduleChecker,
        IClock clock,
        IDirectoryAccess directoryAccess,
        ICopilotAccessLevels copilotAccess,
        Serilog.ILogger logger)
        : IRepeatedTask
    {
        public Task Run(CancellationToken cancellationToken)
        {
            // When the switch is off or copilot cannot access data, the run does nothing and
            // completes at once.
            if (!CoreSwitch.TeamsBotNotifications.Enabled || !copilotAccess.CanAccessData)
                return Task.CompletedTask;
            
            return this.EvaluateScheduledNotifications(cancellationToken);
        }

        /// <summary>
        /// The interval is computed from the setting each time it is read; for example, a value of
        /// 5 gives a five-minute interval.
        /// </summary>
        public TimeSpan Interval => TimeSpan.FromMinutes(evaluationIntervalMinutes.Value);

        /// <summary>
        /// Evaluates all active notifications and executes those that should trigger.
        /// </summary>
        /// <returns>Task representing the async operation</returns>
        public async Task EvaluateScheduledNotifications(CancellationToken cancellationToken)
        {
            var notifications = notificationRepository.GetActive();

            // Notifications are handled one after another, each awaited before the next, and the
            // clock is read again for every trigger check.
            foreach (var notification in notifications)
            {
                if (scheduleChecker.ShouldTrigger(notification, clock.UtcNow))
                {
                    // Exceptions from EvaluateAndNotifyCore are caught in AutoDisablingOnError and
                    // recorded on the notification instead of being passed up to this loop.
                    await EvaluateAndNotify(notification, cancellationToken);
                }
            }
        }

        private Task EvaluateAndNotify(TeamsAiNotification notification, CancellationToken cancellationToken)
        {
            return AutoDisablingOnError(
                notification,
                cancellationToken,
                () => EvaluateAndNotifyCore(notification, cancellationToken));
        }

        /// <summary>
        /// Runs the action and keeps the failure counters on the notification: a success clears
        /// them, and an exception records it and may deactivate the notification.
        /// </summary>
        private async Task AutoDisablingOnError(
            TeamsAiNotification notification,
            CancellationToken cancellationToken,
            Func<Task> action)
        {
            try
            {
                await action().ConfigureAwait(false);

                // Success - reset failure tracking if there were previous failures
                if (notification.ConsecutiveFailures > 0)
                {
                    // This extra write happens only when there are failures to clear, because
                    // EvaluateAndNotifyCore has already saved the notification on success.
                    notification.FirstFailureAt = null;
                    notification.ConsecutiveFailures = 0;
                    notificationRepository.Update(notification);
                }
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, counts as a failure. For an evaluation
                // error, this message is the same text the core already stored.
                notification.LastResult = ex.Message;

                // Track failures for auto-disable logic
                if (!notification.FirstFailureAt.HasValue)
                {
                    // FirstFailureAt marks the start of the current run of failures and is kept
                    // through later failures, so the auto-disable window is measured from the
                    // first one.
                    notification.FirstFailureAt = clock.UtcNow;
                }
                notification.ConsecutiveFailures++;

                // Check if should auto-disable
                if (ShouldAutoDisable(notification))
                {
                    // The inactive state is saved before the final message is sent, so a failed
                    // send does not leave the notification active.
                    notification.IsActive = false;
                    notificationRepository.Update(notification);

                    // Send final disable notification to user
                    await SendAutoDisableNotification(notification, cancellationToken).ConfigureAwait(false);
                    return;
                }

                // A failure below the threshold is saved with its updated counters, and the
                // notification stays active.
                notificationRepository.Update(notification);
            }
        }

        private async Task EvaluateAndNotifyCore(TeamsAiNotification notification, CancellationToken cancellationToken)
        {
            // Check if user still exists in directory
            var pelvazoUser = await directoryAccess.GetPelvazoUser(notification.UserId, cancellationToken);
            if (pelvazoUser == null)
            {
                logger.Warning("User '{UserId}' not found in directory for notification '{NotificationId}'. Notification will be automatically disabled if user is not found consistently", notification.UserId, notification.Id);
                // Throwing makes a missing user count toward the timed auto-disable instead of
                // disabling the notification at once.
                throw new InvalidOperationException($"User '{notification.UserId}' no longer exists in the directory");
            }
            
            // The context is created only after the user is found, and the finally below disposes
            // it whether evaluation succeeds or throws.
            var httpContext = new FakeNonOrgHttpContext(pelvazoUser);
            
            try
            {
                // The previous state is captured before it is overwritten below; ShouldNotify
                // compares the new result against it.
                var wasConditionMet = notification.LastConditionMet;

                var result = await teamsAiNotificationEvaluator.Evaluate(
                    notification,
                    cancellationToken).ConfigureAwait(false);

                notification.LastResult = result.Error ?? (result.IsConditionMet ? "Condition met" : "Condition not met");
                // TeamsAiNotificationEvaluator returns false with every error. So after an error,
                // a Transitional notification that was met before will notify again the next time
                // it is met.
                notification.LastConditionMet = result.IsConditionMet;

                // If evaluation failed with an error, treat as failure
                if (result.Error.IsNotEmpty())
                {
                    // An error result is turned into an exception so that AutoDisablingOnError
                    // counts it as a failure. LastResult and LastConditionMet, set above, are
                    // still saved by that handler's Update.
                    throw new Exception(result.Error);
                }

                // Check if notification should be sent based on event type and state change
                var shouldNotify = ShouldNotify(
                    notification.EventType,
                    result.IsConditionMet,
                    wasConditionMet);

                // LastTriggered is set on every evaluation, met or not, so the schedule and model
                // triggers count from this run. It is set before sending: if the send throws, the
                // value stays in memory and is saved along with the failure update.
                notification.LastTriggered = clock.UtcNow;
                if (shouldNotify)
                {
                    // If sending throws, the Update below is skipped and the handler saves the
                    // notification as a failure instead.
                    await teamsAiNotificationSender.SendNotification(
                        notification,
                        result,
                        cancellationToken).ConfigureAwait(false);
                }

                notificationRepository.Update(notification);
            }
            finally
            {
                httpContext?.Dispose();
            }
        }

        private static bool ShouldNotify(
            NotificationEventType eventType,
            bool isConditionMet,
            bool? lastConditionMet)
        {
            // Transitional notifies only on a change into met: the previous state was null or
            // false and the new one is true. Example: runs with results false, true, true, false,
            // true notify on the second and fifth runs. State notifies on every met run, Periodic
            // on every run, and any other event type never.
            return eventType switch
            {
                NotificationEventType.Transitional => isConditionMet && lastConditionMet != true,
                NotificationEventType.State => isConditionMet,
                NotificationEventType.Periodic => true,
                _ => false
            };
        }

        private bool ShouldAutoDisable(TeamsAiNotification notification)
        {
            // No recorded failure means no disable, though AutoDisablingOnError always sets
            // FirstFailureAt before calling this.
            if (!notification.FirstFailureAt.HasValue)
                return false;
            
            var sinceFirstFailure = clock.UtcNow - notification.FirstFailureAt.Value;
            var thresholdMinutes = autoDisableThresholdMinutes.Value;
            
            // Only elapsed time decides, not the failure count. With a 60-minute threshold,
            // failures at 10:00 and 11:00 disable at 11:00, while failures at 10:00 and 10:30 do
            // not. A threshold of 0 disables on the first failure.
            return sinceFirstFailure.TotalMinutes >= thresholdMinutes;
        }

        private async Task SendAutoDisableNotification(
            TeamsAiNotification notification,
            CancellationToken cancellationToken)
        {
            // The message includes the threshold and LastResult, which at this point holds the
            // latest exception message.
            var message = $"**Notification Automatically Disabled**\n\n" +
                         $"**Condition:** {notification.ConditionPrompt}\n\n" +
                         $"Disabled after {autoDisableThresholdMinutes.Value} minutes of consistent failures.\n\n" +
                         $"Last Error: {notification.LastResult}";

            // The notice is sent as a not-met result with a single message, for a notification
            // that has already been deactivated and saved.
            var failureResult = new NotificationEvaluationResult(
                false,
                [message],
                Array.Empty<CopilotImageAttachment>());
            
            try
            {
                await teamsAiNotificationSender.SendNotification(
                    notification,
                    failureResult,
                    cancellationToken);
            }
            catch (Exception e)
            {
                // Log but don't throw - best effort notification
                logger.Warning(e, "Failed to send auto-disable notification for notification {NotificationId}", notification.Id);
            }
        }
    }
}
