/*
 * Builds the API summary model for one background task.
 */
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Messaging;

namespace Pelvazo.Web.Core.Controllers 
{
    public interface IBackgroundTaskApiSummaryModelBuilder
    {
        BackgroundTaskApiSummaryModel Build(ITask task);
    }
}
