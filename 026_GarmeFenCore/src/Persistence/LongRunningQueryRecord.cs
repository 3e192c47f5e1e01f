using System;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// One cube query that ran longer than the default query timeout: the resource that ran it, how long it took and when.
    /// </summary>
    public record LongRunningQueryRecord(
        Guid ResourceId,
        DateTime ResourceLastModifiedUtc,
        string ResourceName,
        string ResourceType,
        int ElapsedSeconds,
        DateTime RecordedAtUtc);
}
