/*
 * Reports that a publication run could not start: it logs the exception text and marks the task
 * failed.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class FailedToStartPublication : ILogMessage, IStatusMessage<IPublicationTask>
    {
        private readonly string _exceptionMessage;

        public FailedToStartPublication(string exceptionMessage)
        {
            _exceptionMessage = exceptionMessage ?? throw new ArgumentNullException("exceptionMessage");
        }

        public string Text => PublishingText.Message_PublicationFailed.FormatWith(_exceptionMessage);

        public void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            // Sets both the failed flag and the end time in one step, without recording a
            // completion id as the completion messages do.
            task.MarkAsFailed(timestamp);
        }
    }
}
