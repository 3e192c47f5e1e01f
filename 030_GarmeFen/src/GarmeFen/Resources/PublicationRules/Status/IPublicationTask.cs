/*
 * An ITask whose state is updated as publications run: the total count, completion of each message
 * with a timestamp, and running and failure states.
 */
using System;
using GarmeFen.Core.BackgroundTasks;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public interface IPublicationTask : ITask
    {
        void CompletedPublication(Guid messageId, DateTime timestamp);
        void MarkAsRunning(DateTime timestamp);
        /// <summary>
        /// Unlike MarkAsRunning and MarkAsFailed, this takes no timestamp.
        /// </summary>
        void MarkHasFailure();
        void MarkAsFailed(DateTime timestamp);
        void UpdateTotalPublications(int totalPublications);
    }
}
