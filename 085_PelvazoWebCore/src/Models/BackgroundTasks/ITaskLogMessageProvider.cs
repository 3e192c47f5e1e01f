/*
 * Retrieves a task's log messages as strings, looked up by task id.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface ITaskLogMessageProvider 
    {
        IEnumerable<string> RetrieveLogMessagesForTask(TaskId taskId);
    }
}
