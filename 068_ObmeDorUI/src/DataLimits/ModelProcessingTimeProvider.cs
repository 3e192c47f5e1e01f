/*
 * Reports, per published model, the total milliseconds spent processing it over the last seven
 * days, read from background task history. A core switch gates the feature and yields an empty
 * result when it is off. Tasks are filtered to model-process tasks, grouped by source id,
 * restricted to the requested models and summed.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Processing;
using Pelvazo.Time;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.DataLimits;

[SingleInstance(As = [typeof(IModelProcessingTimeProvider)])]
public class ModelProcessingTimeProvider : IModelProcessingTimeProvider
{
    private readonly IBackgroundTaskRepository _taskRepository;
    private readonly IClock _clock;

    public ModelProcessingTimeProvider(IBackgroundTaskRepository taskRepository, IClock clock)
    {
        _taskRepository = taskRepository;
        _clock = clock;
    }

    public IDictionary<Guid, long> ModelProcessingTimes(PublishedModelResource[] publishedModelResources)
    {
        if (!CoreSwitch.DataLimitsModelProcessingTime.Enabled)
        {
            return new Dictionary<Guid, long>();
        }

        // Duplicate source ids collapse in the set; models with no recent tasks are absent from
        // the result rather than mapped to zero.
        var publishedModelIds = publishedModelResources.Select(model => model.SourceId).ToHashSet();

        return RecentModelProcessTimes(publishedModelIds);
    }

    private IDictionary<Guid, long> RecentModelProcessTimes(HashSet<Guid> publishedModelIds)
    {
        // Captured once so every still-running task is measured against the same instant.
        var utcNow = _clock.UtcNow;

        return _taskRepository.GetTasks(
                new TaskTimeRange(TaskTimeRangeType.LastDays, 7))
            .OfType<ModelProcessTask>()
            .GroupBy(task => task.SourceId)
            .Where(group => publishedModelIds.Contains(group.Key))
            .ToDictionary(group => group.Key, group => TotalProcessTime(group, utcNow));
    }

    /// <summary>
    /// Queued tasks are skipped; each duration is truncated to whole milliseconds before summing,
    /// so 1500.7 ms plus 2000 ms gives 3500.
    /// </summary>
    private static long TotalProcessTime(IEnumerable<ModelProcessTask> modelProcessTasks, DateTime utcNow)
        => modelProcessTasks
            .Where(task => task.Status != TaskStatus.Queued)
            .Select(task => task.GetTaskRunningTime(utcNow))
            .Sum(time => (long)time.TotalMilliseconds);
}
