/*
 * Returns summary models for the tasks the secure repository gives for a time range, ordered so
 * unfinished work comes first, with each failure message listed once per model.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using GarmeFen.Core.BackgroundTasks;
using TaskStatus = GarmeFen.Core.BackgroundTasks.TaskStatus;
using GarmeFen.Core.Caching;

using Pelvazo.Collections;
using Pelvazo.Collections.Threading;
using Pelvazo.Threading;

namespace Pelvazo.Web.Core.Models.BackgroundTasks {
    public class TaskListSummaryModelBuilder : ITaskListSummaryModelBuilder {
        private ISecureTaskRepository _secureTaskRepository;

        private IBackgroundTaskSummaryModelBuilder _backgroundTaskSummaryModelBuilder;

        public TaskListSummaryModelBuilder(ISecureTaskRepository secureTaskRepository, IBackgroundTaskSummaryModelBuilder backgroundTaskSummaryModelBuilder)
        {
            _secureTaskRepository = secureTaskRepository;
            _backgroundTaskSummaryModelBuilder = backgroundTaskSummaryModelBuilder;
        }

        public IEnumerable<BackgroundTaskSummaryModel> Build(TaskTimeRange timeRange)
        {
            if (timeRange is null)
            {
                throw new ArgumentNullException("timeRange");
            }
            // Null end times sort as the latest, so unfinished tasks lead. Among those, running
            // tasks come before the rest, then earlier starts, with tasks not yet started last,
            // then earlier queue times. For example, a running unfinished task comes first, then
            // one that ended later, then one that ended earlier. DistinctBy keeps the first
            // failure reason for each message.
            return _secureTaskRepository.GetTasks(timeRange)
                .OrderByDescending((ITask t) => t.EndTime ?? DateTime.MaxValue)
                .ThenBy((ITask t) => t.Status != TaskStatus.Running ? 1 : 0)
                .ThenBy((ITask t) => t.StartTime ?? DateTime.MaxValue)
                .ThenBy((ITask t) => t.QueuedTime)
                .AsParallelOrderedInContext((IEvaluationContext)WebContext.Current)
                .Select((ITask task) => _backgroundTaskSummaryModelBuilder.Build(task))
                .Select((BackgroundTaskSummaryModel t) => t with {FailureReasons = t.FailureReasons.DistinctBy((TaskFailureReasonViewModel f) => f.Message).ToList()})
                .AsSequential();
        }
    }
}
