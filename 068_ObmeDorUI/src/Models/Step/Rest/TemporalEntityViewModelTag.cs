/*
 * Eight temporal tags, Date 0 to SetTemporal 7; DateTime here is a member name, separate from
 * System.DateTime.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(TemporalEntityViewModelTagText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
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
