/*
 * Sends forecast input elements and asynchronously returns a read-only list of forecast output
 * elements, with a logger and cancellation.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting
{
    public interface IForecastingApiClient
    {
        Task<IReadOnlyList<ForecastOutputElement>> MakeForecast(IEnumerable<ForecastInputElement> input, ILogger logger, CancellationToken cancellationToken);
    }
}
