/*
 * Creates a repository of published forecasting tables bound to the caller's warehouse command
 * executor, so each call gets an instance tied to that executor.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing;

[SingleInstance(As = [typeof(IPublishedForecastingTablesRepositoryFactory)])]
public class PublishedForecastingTablesRepositoryFactory : IPublishedForecastingTablesRepositoryFactory
{
    public IPublishedForecastingTablesRepository CreateRepository(IWarehouseCommandExecutor commandExecutor)
    {
        return new PublishedForecastingTablesRepository(commandExecutor);
    }
}
