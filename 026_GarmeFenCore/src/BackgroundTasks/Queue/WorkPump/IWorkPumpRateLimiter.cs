/*
 * Contract for acquiring work pump locks from a request, through a normal path or a separate
 * override path, and releasing each lock by its id.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

public interface IWorkPumpRateLimiter
{
    IReadOnlyList<LockId> AcquireLocks(WorkPumpRateLockRequest requestedLocks);
    IReadOnlyList<LockId> AcquireLocksForOverride(WorkPumpRateLockRequest requestedLocks);
    void Release(LockId id);
}
