using System.Collections.Generic;
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue
{
    /// <summary>
    /// Where background work is queued and cancelled, whichever server runs it (written from its
    /// callers in 028, 030, 068 and 085).
    /// </summary>
    public interface IWorkBus
    {
        EnqueueResult Enqueue(IWorkItem workItem);

        void Enqueue(IEnumerable<IWorkItem> workItems);

        Task Cancel(TaskId taskId);

        Task CancelAll();
    }
}
