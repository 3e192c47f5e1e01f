/*
 * Groups the IDs of published forecast result tables by pipeline ID, reading through a
 * caller-supplied warehouse command executor.
 */
using System.Linq;
using System.Threading;
using Pelvazo.Collections;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

public interface IPipelineForecastsTablesIdsProvider
{
   /// <summary>
   /// Each key in the result maps to all table IDs recorded for that pipeline.
   /// </summary>
   ILookup<DomainObjectId, ForecastingResultTableId> GetAllForecastTableIds(
      IWarehouseCommandExecutor commandExecutor,
      CancellationToken cancellationToken);
}
