/*
 * Creates the picklist job group, with a flag named automaticPipelinesOnly.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface ILoadPicklistMembersJobGroupFactory
    {
        ILoadPicklistMembersJobGroup Create(bool automaticPipelinesOnly);
    }
}
