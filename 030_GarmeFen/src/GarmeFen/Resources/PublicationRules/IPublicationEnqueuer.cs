/*
 * Enqueues a batch of queued publication work items.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks.Queue;

namespace GarmeFen.Resources.PublicationRules
{
    public interface IPublicationEnqueuer
    {
        void Enqueue(IEnumerable<IQueuedPublication> workItems);
    }
}
