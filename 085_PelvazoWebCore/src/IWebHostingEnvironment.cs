/*
 * Queues a background work item that receives a CancellationToken and returns a Task.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Web.Core
{

    public interface IWebHostingEnvironment
    {
        void QueueBackgroundWorkItem(Func<CancellationToken, Task> workItem);
    }
}
