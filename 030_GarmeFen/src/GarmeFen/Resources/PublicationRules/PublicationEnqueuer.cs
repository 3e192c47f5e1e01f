/*
 * Passes queued publication work items straight to the work bus; Autofac registers it as a single
 * shared IPublicationEnqueuer instance.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Queue;

namespace GarmeFen.Resources.PublicationRules
{
    [SingleInstance(As = new[] {typeof(IPublicationEnqueuer)})]
    public class PublicationEnqueuer : IPublicationEnqueuer
    {
        private IWorkBus workBus;

        public PublicationEnqueuer(IWorkBus workBus)
        {
            this.workBus = workBus;
        }

        public void Enqueue(IEnumerable<IQueuedPublication> workItems)
        {
            workBus.Enqueue(workItems);
        }
    }
}
