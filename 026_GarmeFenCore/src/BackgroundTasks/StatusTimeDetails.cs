using System;

namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// How long a task has been in its status, when that status began and the status before it
    /// (null when unknown). Built by TaskStatusExtensions.GetStatusTimeDetails; the web core's
    /// copy (Pelvazo.Web.Core.Models.BackgroundTasks) can't be seen from here, so this one is built.
    /// </summary>
    public record StatusTimeDetails(TimeSpan StatusDuration, DateTime StatusStartTime, TaskStatus? PreviousStatus = null);
}
