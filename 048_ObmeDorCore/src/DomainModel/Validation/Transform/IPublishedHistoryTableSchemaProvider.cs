/*
 * Fetches the warehouse table schema of the published history table for a pipeline's history step;
 * it accepts a CancellationToken so callers can cancel the lookup.
 */
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    public interface IPublishedHistoryTableSchemaProvider
    {
        WarehouseTableSchema GetHistoryTable(IPipeline pipeline,
                                             IHistoryStep step,
                                             CancellationToken cancellationToken);
    }
}
