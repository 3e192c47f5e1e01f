/*
 * Modified-pipelines provider with a SnapshotOriginalState call that records a starting state.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    public interface IChangeDetectingModifiedPipelinesProvider : IModifiedPipelinesProvider
    {
        void SnapshotOriginalState();
    }
}
