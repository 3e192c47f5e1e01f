using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Text;
using Pelvazo.Utilities;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Controllers.Pipeline.Forecasting;

namespace ObmeDor.UI.Models.Step.Forecasting;

/// <summary>
/// A forecasting step as the step editor shows it. Written from its callers: StepViewModelFactory
/// builds it with the step, the read-only model and the calendar option provider; the forecasting
/// commands (SetForecastingSettings, SetForecasting...ColumnId, SetForecastingAggregationSettings)
/// change the settings it reads: the series identifier, time, value and additional input columns,
/// and the calendar and granularity it aggregates to.
/// </summary>
[UsedInTypeScript]
public class ForecastingStepViewModel : StepViewModel
{
    private readonly IForecastingStep _step;
    private readonly IReadOnlyModel _model;
    private readonly IForecastingCalendarOptionProvider _forecastingCalendarOptionProvider;

    public ForecastingStepViewModel(IForecastingStep step, IReadOnlyModel model, IForecastingCalendarOptionProvider forecastingCalendarOptionProvider) : base(step)
    {
        _step = step;
        _model = model;
        _forecastingCalendarOptionProvider = forecastingCalendarOptionProvider;
    }

    public override StepType Kind => StepType.Forecasting;

    public ColumnReferenceViewModel? SeriesIdentifierColumn => _step.ForecastingSettings.SeriesIdentifierColumn.Safe(c => new ColumnReferenceViewModel(c));

    public ColumnReferenceViewModel? TimeColumn => _step.ForecastingSettings.InputTimeColumn.Safe(c => new ColumnReferenceViewModel(c));

    public ColumnReferenceViewModel? ValueColumn => _step.ForecastingSettings.ValueColumn.Safe(c => new ColumnReferenceViewModel(c));

    public IReadOnlyList<ColumnReferenceViewModel> AdditionalInputColumns =>
        _step.ForecastingSettings.AdditionalInputColumns.Select(c => new ColumnReferenceViewModel(c)).ToList();

    /// <summary>
    /// The calendar the step aggregates to; null while no aggregation is set.
    /// </summary>
    public Guid? CalendarId => _step.ForecastingSettings.ForecastingAggregationSettings?.CalendarId;

    public ForecastingGranularityViewModel? Granularity =>
        _step.ForecastingSettings.ForecastingAggregationSettings?.Granularity.ConvertByName<ForecastingGranularityViewModel>();

    /// <summary>
    /// The calendars of the model's date pipelines the step can aggregate to.
    /// </summary>
    public IReadOnlyList<ForecastingCalendarOption> CalendarOptions =>
        _forecastingCalendarOptionProvider.GetForecastingCalendarOptions(_model).ToList();
}
