/*
 * Returns forecasting result table ids as a lookup keyed by domain object id, so one key may map
 * to several ids.
 */
using System.Linq;
using System.Threading;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing
{
    public interface IPipelineForecastingTablesIdsProvider
    {
        ILookup<DomainObjectId, ForecastingResultTableId> GetAllForecastTableIds(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken);
    }
}
