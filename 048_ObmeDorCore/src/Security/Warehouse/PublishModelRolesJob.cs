using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Security.Warehouse;

/// <summary>
/// Publishes the model roles to the warehouse: the old roles are dropped first, then each role is
/// published by its own job (what the publish job's view models read).
/// </summary>
public class PublishModelRolesJob : AggregateJob
{
    public PublishModelRolesJob(IDropOldModelRolesJob dropOldModelRolesJob,
        IReadOnlyList<IPublishModelRoleJob> publishModelRoleJobs)
    {
        DropOldModelRolesJob = dropOldModelRolesJob;
        PublishModelRoleJobs = publishModelRoleJobs;
    }

    public IDropOldModelRolesJob DropOldModelRolesJob { get; }

    public IReadOnlyList<IPublishModelRoleJob> PublishModelRoleJobs { get; }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override IEnumerable<IJob> Children
    {
        get
        {
            yield return DropOldModelRolesJob;
            foreach (var job in PublishModelRoleJobs)
            {
                yield return job;
            }
        }
    }
}
