/*
 * Declares removing orphaned columns from a pipeline's initial step or from a later step. The
 * later-step form takes the step before the pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemoveOrphanedInputColumnsUpdater
{
    void RemoveOrphanedColumnsFromInitialStep(IPipeline pipeline);

    void RemoveOrphanedColumnsInSubsequentStep(IStep step, IPipeline pipeline);
}
