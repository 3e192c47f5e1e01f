using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.BackgroundTasks;

/// <summary>
/// The background tasks as the current user may see them: those whose source resource (the action that ran) the user
/// may manage, the rule by which the task page lists its action resources (085's ActionResourceModelBuilder).
/// </summary>
public class SecureTaskRepository : ISecureTaskRepository
{
    private readonly IBackgroundTaskRepository tasks;
    private readonly IUserResourceService resources;
    private readonly ISecurityService security;
    private readonly IUserProvider user;

    public SecureTaskRepository(IBackgroundTaskRepository tasks, IUserResourceService resources, ISecurityService security, IUserProvider user)
    {
        this.tasks = tasks;
        this.resources = resources;
        this.security = security;
        this.user = user;
    }

    public ITask? this[TaskId taskId] => tasks[taskId] is { } task && MayManage(task) ? task : null;

    public IEnumerable<ITask> GetTasks(TaskTimeRange timeRange) => tasks.GetTasks(timeRange).Where(MayManage);

    private bool MayManage(ITask task) =>
        resources.GetResourceProperties(task.SourceId) is { } source && security.CanManageResources(source, user.User);
}
