/*
 * Contract for host-wide work pump locks: acquire whichever requested locks are available, release
 * each by id, and change the limits.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump;

public interface IHostLevelWorkPumpLocks
{
    IReadOnlyList<LockId> AcquireAvailableLocks(WorkPumpRateLockRequest requestedLocks);
    void Release(LockId id);
    /// <summary>
    /// The second limit is nullable, so a caller can leave the recipient parallelism limit
    /// unspecified.
    /// </summary>
    void UpdateMaximumLocks(int maxLocks, int? settingsMaxParallelPublicationRuleRecipients);
}
