/*
 * Builds a three-way patch. It takes the changes made between the previous and the modified
 * revisions of a pipeline, then the conflict resolver keeps only those that do not conflict with
 * the updated revision. PipelineUpgradePatchApplier replays the result.
 */
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.Patching
{
    public class PipelineUpgradePatchGenerator
    {
        private readonly PipelineChanges pipelineChanges;
        private readonly PipelineChangesConflictResolver pipelineChangesConflictResolver;

        public PipelineUpgradePatchGenerator(
            PipelineChanges pipelineChanges,
            PipelineChangesConflictResolver pipelineChangesConflictResolver)
        {
            this.pipelineChanges = pipelineChanges;
            this.pipelineChangesConflictResolver = pipelineChangesConflictResolver;
        }

        public PipelineUpgradePatch GeneratePatch(
            IPipelineState previousRevision,
            IPipelineState modifiedRevision,
            IPipelineState updatedRevision)
        {
            // The updated revision plays no part in computing the changes; it is used only to
            // filter them.
            var patch = pipelineChanges.CalculateChanges(previousRevision, modifiedRevision);
            return pipelineChangesConflictResolver.NonConflictingChanges(patch, updatedRevision);
        }
    }
}
