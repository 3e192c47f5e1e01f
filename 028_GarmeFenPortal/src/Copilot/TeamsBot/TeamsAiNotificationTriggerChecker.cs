/*
 * Merges the schedule trigger and the model-processed trigger into one yes/no decision per
 * notification.
 */
using Autofac.AttributeExtensions;
using System;

namespace GarmeFen.Portal.Copilot.TeamsBot
{
    [SingleInstance(As = new[] { typeof(ITeamsAiNotificationTriggerChecker) })]
    public class TeamsAiNotificationTriggerChecker : ITeamsAiNotificationTriggerChecker
    {
        readonly ITeamsAiNotificationScheduleTrigger scheduleTrigger;
        readonly ITeamsAiNotificationModelProcessedTrigger modelProcessedTrigger;

        public TeamsAiNotificationTriggerChecker(
            ITeamsAiNotificationScheduleTrigger scheduleTrigger,
            ITeamsAiNotificationModelProcessedTrigger modelProcessedTrigger)
        {
            this.scheduleTrigger = scheduleTrigger;
            this.modelProcessedTrigger = modelProcessedTrigger;
        }

        public bool ShouldTrigger(TeamsAiNotification notification, DateTimeOffset now)
        {
            // Periodic notifications depend only on their schedule, so model reprocessing never
            // fires them.
            if (notification.EventType == NotificationEventType.Periodic)
            {
                return scheduleTrigger.ShouldTrigger(notification, now);
            }
            
            // The OR short-circuits: when the schedule is due, the cube query in the model check
            // is skipped.
            return scheduleTrigger.ShouldTrigger(notification, now) ||
                   modelProcessedTrigger.ShouldTrigger(notification, now);
        }
    }
}
