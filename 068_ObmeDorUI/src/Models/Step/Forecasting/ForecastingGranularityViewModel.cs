/*
 * Five granularities, Year (0) through Week (4); inserting a member renumbers the ones after it.
 */
namespace ObmeDor.UI.Models.Step.Forecasting;

[Pelvazo.Localization.LocalizableEnum(typeof(ForecastingGranularityViewModelText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum ForecastingGranularityViewModel
{
    Year,
    Semester,
    Quarter,
    Month,
    Week
}
