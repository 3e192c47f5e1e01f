/*
 * Declares one operation on a ModelResource that returns a background TaskId.
 */
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ITriggersPublishAndProcess
{
    TaskId PublishAndProcess(ModelResource modelResource);
}
