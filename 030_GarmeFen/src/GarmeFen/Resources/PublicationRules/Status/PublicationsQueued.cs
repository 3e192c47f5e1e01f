/*
 * A status-only message, not a log entry, that sets the expected publication count on the task;
 * later completions are counted against this number.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public class PublicationsQueued : IStatusMessage<IPublicationTask>
    {
        private int _totalPublications;

        public PublicationsQueued(int totalPublications)
        {
            _totalPublications = totalPublications;
        }

        public void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            task.UpdateTotalPublications(_totalPublications);
        }
    }
}
