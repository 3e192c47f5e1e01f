/*
 * Builds MVC file results for three kinds of task log and returns the task's attempts for the job
 * progress view model.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using GarmeFen.Core.BackgroundTasks;
using Pelvazo.Web.Core.Controllers;

namespace Pelvazo.Web.Core.Models.BackgroundTasks 
{
    public interface ITaskLogBuilder
    {
        FileResult Build(ITask task);
        FileResult BuildSimpleTaskLog(ITask task);
        FileResult BuildTechnicalProcessLog(ITask task);
        IEnumerable<TaskAttempt> GetJobProgressViewModel(ITask task);
    }
}
