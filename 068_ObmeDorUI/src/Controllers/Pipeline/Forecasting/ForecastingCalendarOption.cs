using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.Pipeline.Forecasting;

/// <summary>
/// A calendar a forecasting step can aggregate to, with the granularities its hierarchy offers.
/// Written from its callers: ForecastingCalendarOptionProvider builds one per calendar hierarchy
/// (id, calendar name, then day, week, month, quarter and year flags); ForecastingController
/// returns them to the client.
/// </summary>
[UsedInTypeScript]
public record ForecastingCalendarOption(Guid Id, string CalendarName, ForecastingCalendarGranularities Granularities);

/// <summary>
/// Which time periods a calendar hierarchy holds (its TimePeriods flags, one by one).
/// </summary>
[UsedInTypeScript]
public record ForecastingCalendarGranularities(bool Day, bool Week, bool Month, bool Quarter, bool Year);
