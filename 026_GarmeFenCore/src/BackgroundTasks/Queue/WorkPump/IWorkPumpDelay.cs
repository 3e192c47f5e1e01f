/*
 * Contract for a single awaitable pause, returned as a task with no result.
 */
using System.Threading.Tasks;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

public interface IWorkPumpDelay
{
    Task Pause();
}
