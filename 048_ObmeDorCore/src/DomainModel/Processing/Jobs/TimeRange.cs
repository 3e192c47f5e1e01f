/*
 * Immutable time pair whose ElapsedTime is EndTime minus StartTime.
 */
using System;

namespace ObmeDor.Core.DomainModel.Processing.Jobs
{
    public record TimeRange(DateTime StartTime, DateTime EndTime)
    {
        public TimeSpan ElapsedTime => (EndTime - StartTime);
    }
}
