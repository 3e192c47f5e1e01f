/*
 * Exposes the work pump settings location as a single read-only string.
 */
namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

public interface IWorkPumpPathProvider
{
    string Settings { get; }
}
