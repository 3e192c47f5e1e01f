/*
 * Turns every calendar hierarchy in the date settings of a model's date pipelines into a
 * forecasting calendar option that carries the hierarchy's id, its calendar name and which of five
 * time periods it includes.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.UI.Controllers.Pipeline.Forecasting;

[SingleInstance(As = [typeof(IForecastingCalendarOptionProvider)])]
public class ForecastingCalendarOptionProvider : IForecastingCalendarOptionProvider
{
    readonly IDatePipelinesProvider  _datePipelinesProvider;

    public ForecastingCalendarOptionProvider(IDatePipelinesProvider datePipelinesProvider) => 
        _datePipelinesProvider = datePipelinesProvider;

    public IEnumerable<ForecastingCalendarOption> GetForecastingCalendarOptions(IReadOnlyModel model) =>
        _datePipelinesProvider.GetDatePipelines(model)
            .SelectMany(dp => dp.Loader.DateSettings.CalendarHierarchies)
            .Select(CreateForecastingCalendarOption);

    /// <summary>
    /// Each period is tested separately, so a hierarchy with Week and Month gives false, true,
    /// true, false, false in Date, Week, Month, Quarter, Year order.
    /// </summary>
    ForecastingCalendarOption CreateForecastingCalendarOption(CalendarHierarchy calendarHierarchy) => 
        new (calendarHierarchy.Id, calendarHierarchy.CalendarName, new (calendarHierarchy.TimePeriods.HasFlag(TimePeriods.Date),
             calendarHierarchy.TimePeriods.HasFlag(TimePeriods.Week),calendarHierarchy.TimePeriods.HasFlag(TimePeriods.Month),
             calendarHierarchy.TimePeriods.HasFlag(TimePeriods.Quarter), calendarHierarchy.TimePeriods.HasFlag(TimePeriods.Year)));
}
