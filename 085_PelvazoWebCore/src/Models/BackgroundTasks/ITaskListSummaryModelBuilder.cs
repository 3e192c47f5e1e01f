/*
 * Builds summary models for the background tasks within a time range.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface ITaskListSummaryModelBuilder 
    {
        IEnumerable<BackgroundTaskSummaryModel> Build(TaskTimeRange timeRange);
    }
}
