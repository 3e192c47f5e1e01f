using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
    /// <summary>
    /// LockId is used by the <see cref="HostLockedPump"/> the identify and release the semaphore.
    /// It holds the <see cref="WorkItemType"/> plus a dedicated <see cref="Guid"/>.
    /// If the LockId was created by calling <see cref="ForOverride"/>, then this Lockid is used
    /// to skip maximum parallel process execution.
    /// </summary>
    public class LockId : TypedGuid
    {
        private LockId(Guid value, WorkItemType workItemType)
            : base(value)
        {
            WorkItemType = workItemType;
        }

        public WorkItemType WorkItemType { get; }

        public static LockId New(WorkItemType workItemType)
        {
            // Each call gets a fresh Guid, so two locks of the same work type stay distinct.
            return new(Guid.NewGuid(), workItemType);
        }

        /// <summary>
        /// Guid.Empty marks the lock as an override, which lets the holder skip the parallel
        /// process limit.
        /// </summary>
        public static LockId ForOverride(WorkItemType workItemType)
        {
            return new(Guid.Empty, workItemType);
        }

        public override string ToString()
        {
            // The output looks like "Report:3f2a...", with the type first so logs can be grouped
            // by it.
            return $"{WorkItemType}:{Value}";
        }
    }
}
