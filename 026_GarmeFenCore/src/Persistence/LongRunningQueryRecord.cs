// One cube query that ran longer than the default timeout, as the long-running query log stores it (written from its
// callers: 030's LongRunningQueryLoggingService and ILongRunningCubeQueryRepository).
using System;

namespace GarmeFen.Core.Persistence
{
    public record LongRunningQueryRecord(
        Guid ResourceId,
        DateTime ResourceLastModifiedUtc,
        string ResourceName,
        string ResourceType,
        int ElapsedSeconds,
        DateTime RecordedAtUtc);
}
