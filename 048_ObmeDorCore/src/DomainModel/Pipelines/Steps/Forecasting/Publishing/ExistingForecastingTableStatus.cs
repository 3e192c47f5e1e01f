/*
 * Answer from the forecasting table repository on whether a step's table exists.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.Publishing
{
    public enum ExistingForecastingTableStatus
    {
        DoesNotExist,
        Exists
    }
}
