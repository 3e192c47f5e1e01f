using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

/// <summary>
/// How many work rate locks the pump asks for, per work item type (the queued items of each type, as the queue counts them).
/// </summary>
public class WorkPumpRateLockRequest
{
    public WorkPumpRateLockRequest(IReadOnlyDictionary<WorkItemType, int> counts)
    {
        Counts = counts;
    }

    public IReadOnlyDictionary<WorkItemType, int> Counts { get; }
}
