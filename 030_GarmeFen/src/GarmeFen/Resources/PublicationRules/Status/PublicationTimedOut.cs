/*
 * Closes out one publication that timed out: it counts as a completion and flags the task as
 * failed, with fixed message text.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationTimedOut : PublicationCompletionMessage
    {
        public override string Text => PublishingText.Message_PublicationTimedOut;

        public override void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            base.UpdateStatus(task, timestamp);
            task.MarkHasFailure();
        }
    }
}
