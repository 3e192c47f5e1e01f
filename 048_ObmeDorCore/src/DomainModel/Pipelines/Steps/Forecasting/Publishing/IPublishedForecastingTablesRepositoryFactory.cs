/*
 * Builds a forecasting tables repository that works through the given warehouse command executor.
 */
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing
{
    public interface IPublishedForecastingTablesRepositoryFactory
    {
        IPublishedForecastingTablesRepository CreateRepository(IWarehouseCommandExecutor commandExecutor);
    }
}
