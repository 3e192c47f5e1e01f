/*
 * Finds column ids for a pipeline and returns them as a HashSet, so each id appears only once.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using Relational;
    using System.Collections.Generic;

    public interface ILookupColumnIdsFromAddOnlyPipelinesGenerator
    {
        HashSet<ColumnId> FindColumnIdsFromPipeline(IPipeline pipeline);
    }
}
