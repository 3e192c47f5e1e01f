using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Security;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Queues a publish and process of an upgraded solution's model (ITriggersPublishAndProcess, written from
    /// SolutionUpgradeCompleter and ModelPublishController): a work item with the model's own process options, run as
    /// the system user (as the deployment runs) and marked as started by a solution upgrade; its task id is returned so
    /// the caller can follow it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITriggersPublishAndProcess) })]
    public class TriggersPublishAndProcess : ITriggersPublishAndProcess
    {
        private readonly IModelProcessWorkItemFactory _workItemFactory;
        private readonly IScheduledProcessConfigurationFactory _scheduledProcessConfigurationFactory;
        private readonly IModelProcessEnqueuer _enqueuer;

        public TriggersPublishAndProcess(IModelProcessWorkItemFactory workItemFactory, IScheduledProcessConfigurationFactory scheduledProcessConfigurationFactory,
            IModelProcessEnqueuer enqueuer)
        {
            _workItemFactory = workItemFactory;
            _scheduledProcessConfigurationFactory = scheduledProcessConfigurationFactory;
            _enqueuer = enqueuer;
        }

        public TaskId PublishAndProcess(ModelResource modelResource)
        {
            var workItem = _workItemFactory.CreateModelProcessWorkItem(
                modelResource.Id,
                _scheduledProcessConfigurationFactory.CreateScheduledProcessConfiguration(new ScheduledProcessOptions(modelResource.Data.ProcessOptions), modelResource),
                InternalUsers.SystemUser,
                TriggerInfo.SolutionUpgrade(null));
            _enqueuer.Enqueue(workItem, modelResource.Name.DefaultCultureValue);
            return workItem.TaskId;
        }
    }
}
