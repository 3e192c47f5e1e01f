/*
 * A job group that exposes its picklist member load jobs as a read-only list.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using ObmeDor.Core.Jobs;
    using System.Collections.Generic;

    public interface ILoadPicklistMembersJobGroup : IJobGroup
    {
        IReadOnlyList<ILoadPicklistMembersJob> LoadPicklistJobs { get; }
    }
}
