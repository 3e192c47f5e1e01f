/*
 * Keeps the REST result table recorded for each pipeline step. It can list all records, clear one
 * by pipeline id and step guid, report whether a step's table is absent, stale or current, or set
 * its table id.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Publishing
{
    public interface IPublishedRestTablesRepository
    {
        IReadOnlyList<PublishedRestTable> RetrieveAllTableIds(CancellationToken cancellationToken);

        void ClearRestTableId(DomainObjectId pipelineId, Guid stepId);

        ExistingRestTableStatus GetExistingTable(IPipeline pipeline, IRestStep step, CancellationToken cancellationToken);

        void SetRestTable(IPipeline pipeline, IRestStep step, SqlGraph.RestResultTableId resultTable);
    }
}
