/*
 * Records that a queued publication was blocked and names its recipient in the log.
 */
using System;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationBlocked : PublicationCompletionMessage
    {
        private readonly IQueuedPublication _blockedPublication;

        public PublicationBlocked(IQueuedPublication blockedPublication)
        {
            if (blockedPublication == null)
            {
                throw new ArgumentNullException("blockedPublication");
            }
            _blockedPublication = blockedPublication;
        }

        public override void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            // The base call comes first, so the blocked publication still counts toward completion
            // and the task can reach its end time; the failure flag then makes the final status
            // Failed.
            base.UpdateStatus(task, timestamp);
            task.MarkHasFailure();
        }

        /// <summary>
        /// The recipient caption is read from the queued publication each time Text is evaluated.
        /// </summary>
        public override string Text => PublishingText.Message_PublicationBlocked.FormatWith(_blockedPublication.RecipientCaption);
    }
}
