/*
 * Lists the forecasting calendar options for a read-only model as an enumerable.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Controllers.Pipeline.Forecasting
{
    public interface IForecastingCalendarOptionProvider
    {
        IEnumerable<ForecastingCalendarOption> GetForecastingCalendarOptions(IReadOnlyModel model);
    }
}
