/*
 * Builds the summary model for one background task.
 */
using GarmeFen.Core.BackgroundTasks;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface IBackgroundTaskSummaryModelBuilder 
    {
        BackgroundTaskSummaryModel Build(ITask task);
    }
}
