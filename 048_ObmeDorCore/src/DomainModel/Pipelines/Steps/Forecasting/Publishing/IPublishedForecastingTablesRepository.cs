/*
 * Keeps the forecasting result table recorded for each pipeline step. It can list all records,
 * clear one by pipeline id and step guid, check a step's table status, or set its table id.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing
{
    public interface IPublishedForecastingTablesRepository
    {
        IReadOnlyList<PublishedForecastingTable> RetrieveAllTableIds(CancellationToken cancellationToken);

        void ClearForecastingTableId(DomainObjectId pipelineId, Guid stepId);

        ExistingForecastingTableStatus GetExistingTable(IPipeline pipeline, IForecastingStep step, CancellationToken cancellationToken);

        void SetForecastingTable(IPipeline pipeline, IForecastingStep step, SqlGraph.ForecastingResultTableId resultTable);
    }
}
