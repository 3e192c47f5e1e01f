/*
 * Gives a task's simple log as one string and its progress tree as a sequence of task attempts.
 */
using System.Collections.Generic;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Web.Core.Controllers;

namespace Pelvazo.Web.Core.Models.BackgroundTasks
{
    public interface ISimpleTaskLogProvider
    {
        string GetLogForTask(ITask task);
        IEnumerable<TaskAttempt> GetProgressTreeForTask(ITask task);
    }
}
