/*
 * Declares replacing a column id with a new one in a pipeline, either starting from a given step
 * or after it. The from-step form also accepts a read-only list of old-to-new pairs, so several
 * ids can change in one call.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface IChangeColumnIdUpdater
    {
        void ChangeIdFromStep(IPipeline pipeline, IStep step, ColumnId oldColumnId, ColumnId newColumnId);

        void ChangeIdFromStep(
            IPipeline pipeline,
            IStep step,
            IReadOnlyList<(ColumnId OldColumnId, ColumnId NewColumnId)> mappings);
        
        void ChangeIdAfterStep(IPipeline pipeline, IStep step, ColumnId oldColumnId, ColumnId newColumnId);
    }
}
