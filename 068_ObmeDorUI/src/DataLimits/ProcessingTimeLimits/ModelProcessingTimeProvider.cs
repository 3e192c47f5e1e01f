/*
 * Gathers, for each requested model, the start day and running time of its non-cancelled scheduled
 * or manual processing tasks, or returns nothing when the tracking switch is off. Tasks come from
 * the repository for a ProcessedSince range of RollingWindowDays. They are kept only for the given
 * model ids and grouped by source id, and each group becomes one details record.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.UI.Processing;
using Pelvazo.Time;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;

namespace ObmeDor.UI.DataLimits.ProcessingTimeLimits;

[SingleInstance(As = new[] { typeof(IModelProcessingTimeProvider) })]
public class ModelProcessingTimeProvider : IModelProcessingTimeProvider
{
	private readonly IBackgroundTaskRepository _taskRepository;
	private readonly IClock                    _clock;

	public ModelProcessingTimeProvider(IBackgroundTaskRepository taskRepository, IClock clock)
	{
		_taskRepository   = taskRepository;
		_clock            = clock;
	}

	public ModelProcessingTimeDetails[] ModelProcessingTimeDetails(System.Collections.Generic.HashSet<Guid> publishedModelIds)
	{
		if (!ModellerSwitch.ModelProcessingTimeTracking.Enabled)
			return Array.Empty<ModelProcessingTimeDetails>();

		// Read once so every task's running time is measured against the same instant.
		var utcNow = _clock.UtcNow;
		return ModelProcessTaskTimes(publishedModelIds)
			.Select(group => ModelProcessingTimeDetails(group, utcNow))
			.ToArray();
	}

	private ILookup<Guid, ModelProcessTask> ModelProcessTaskTimes(System.Collections.Generic.HashSet<Guid> publishedModelIds)
	{
		return _taskRepository.GetTasks(new TaskTimeRange(TaskTimeRangeType.ProcessedSince, ModelProcessingLimitHelper.RollingWindowDays))
			.OfType<ModelProcessTask>()
			.Where(task => publishedModelIds.Contains(task.SourceId))
			.ToLookup(task => task.SourceId);
	}

	private static ModelProcessingTimeDetails ModelProcessingTimeDetails(IGrouping<Guid, ModelProcessTask> modelProcessTasks, DateTime utcNow)
	{
		var taskTimes = modelProcessTasks
			.Where(task => task.Status != TaskStatus.Cancelled)
			.Where(task => ModelProcessingLimitHelper.IsRestrictedProcessType(task.TriggerInfo.Type))
			.Select(task => new ModelTaskTime(GetStartDate(task, utcNow), task.GetTaskRunningTime(utcNow)))
			.ToArray();
		
		// Lookup groups are never empty, so First cannot throw, and a model whose tasks were all
		// filtered out still gets a record with no task times.
		return new ModelProcessingTimeDetails(modelProcessTasks.Key, modelProcessTasks.First().SourceName, taskTimes);
	}
	
	private static DateTime GetStartDate(ModelProcessTask task, DateTime utcNow)
	{
		// A task with no start time is dated to the first day of the window: a now of 10th 15:00
		// gives the 3rd at midnight.
		return task.StartTime?.Date ?? (utcNow - TimeSpan.FromDays(ModelProcessingLimitHelper.RollingWindowDays)).Date;
	}
}
