/*
 * Declares removing date relationships left orphaned after the given columns were removed from a
 * pipeline.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IDateRelationshipRemover
{
    void RemoveOrphanedDateRelationships(IPipeline pipeline, IEnumerable<ColumnId> removedColumns);
}
