/*
 * Names the log file for a task and for its technical process log.
 */
using GarmeFen.Core.BackgroundTasks;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface ITaskLogFileNameBuilder
    {
        string Build(ITask task);
        string BuildTechnicalProcessLog(ITask task);
    }
}
