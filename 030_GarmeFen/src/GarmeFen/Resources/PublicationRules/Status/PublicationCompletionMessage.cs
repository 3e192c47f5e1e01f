/*
 * Base for messages that each close out one publication: UpdateStatus reports the message Id to
 * the task, which counts distinct ids against the expected total.
 */
using System;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace GarmeFen.Resources.PublicationRules.Status
{
    public abstract class PublicationCompletionMessage : ILogMessage, IStatusMessage<IPublicationTask>
    {
        /// <summary>
        /// Each instance gets a new Guid, so applying the same message twice counts it only once.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();

        public abstract string Text { get; }

        public virtual void UpdateStatus(IPublicationTask task, DateTime timestamp)
        {
            task.CompletedPublication(Id, timestamp);
        }
    }
}
