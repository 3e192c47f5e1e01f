/*
 * Two overloads build a work item from a model id, run-as user and trigger info, taking either a
 * direct or a scheduled configuration.
 */
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Processing;

public interface IModelProcessWorkItemFactory
{
    ModelProcessWorkItem CreateModelProcessWorkItem(Guid modelId, ModelProcessConfiguration configuration, User runAsUser, TriggerInfo triggerInfo);

    ModelProcessWorkItem CreateModelProcessWorkItem(Guid modelId, IScheduledProcessConfiguration configuration, User runAsUser,
        TriggerInfo triggerInfo);
}
