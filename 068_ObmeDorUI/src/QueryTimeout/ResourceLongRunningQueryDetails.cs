/*
 * Immutable value-equal record for one resource's long-running query report.
 */
using System;

namespace ObmeDor.UI.QueryTimeout
{
    /// <summary>
    /// Duration is whole seconds, and the timestamp keeps its offset.
    /// </summary>
    public record ResourceLongRunningQueryDetails(string ResourceName, string ResourceType, int QueryDurationSeconds, DateTimeOffset LastDetectedEvent)
    {
    }

}
