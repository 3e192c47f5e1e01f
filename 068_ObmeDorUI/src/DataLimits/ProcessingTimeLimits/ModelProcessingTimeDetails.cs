/*
 * Summarises one model's task runs; the total time is computed once at construction, while the
 * count reads the array on each access.
 */
using System;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits
{
    public record ModelProcessingTimeDetails(Guid ModelId, string ModelName, ModelTaskTime[] TaskTimes)
    {
        public TimeSpan TotalProcessingTime { get; } = TaskTimes.Sum(modelTaskTime => modelTaskTime.ProcessingTime);
        public Int32 NumberOfProcesses => TaskTimes.Length;
    }
}
