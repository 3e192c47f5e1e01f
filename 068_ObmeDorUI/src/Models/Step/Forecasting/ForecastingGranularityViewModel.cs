namespace ObmeDor.UI.Models.Step.Forecasting;

[Localization.LocalizableEnum(typeof(ForecastingGranularityViewModelText))]
[Attributes.JavaScriptEnum("ObmeDor.UI")]
public enum ForecastingGranularityViewModel
{
    Year,
    Semester,
    Quarter,
    Month,
    Week
}
