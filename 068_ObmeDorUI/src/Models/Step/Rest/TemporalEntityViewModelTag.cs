namespace ObmeDor.UI.Models.Step.Rest;

[Localization.LocalizableEnum(typeof(TemporalEntityViewModelTagText))]
[Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum TemporalEntityViewModelTag
{
    Date,
    Time,
    DateTime,
    DateRange,
    TimeRange,
    DateTimeRange,
    Duration,
    SetTemporal
}
