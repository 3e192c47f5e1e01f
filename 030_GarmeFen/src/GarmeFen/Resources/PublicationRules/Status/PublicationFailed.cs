/*
 * Closes out one publication that threw an exception and logs the exception text.
 */
using System;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationFailed : PublicationCompletionMessage
    {
        private readonly string _exceptionMessage;

        public PublicationFailed(string exceptionMessage)
        {
            _exceptionMessage = exceptionMessage ?? throw new ArgumentNullException("exceptionMessage");
        }

        public override void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            // The completion is counted before the failure flag is set. The run can still end once
            // every publication reports, and its status is then Failed.
            base.UpdateStatus(task, timestamp);
            task.MarkHasFailure();
        }

        public override string Text => PublishingText.Message_PublicationFailed.FormatWith(_exceptionMessage);
    }
}
