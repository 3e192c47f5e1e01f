/*
 * Fifteen numeric entity tags, Age 0 through Information 14; values come from declaration order,
 * so appending a tag leaves existing numbers unchanged and inserting one does not.
 */
namespace ObmeDor.UI.Models.Step.Rest;

[Pelvazo.Localization.LocalizableEnum(typeof(NumericEntityViewModelTagText))]
[Pelvazo.Attributes.JavaScriptEnum("ObmeDor.UI.Pipeline.Rest")]
public enum NumericEntityViewModelTag
{
    Age,
    Currency,
    Number,
    NumberRange,
    Percentage,
    Ordinal,
    Temperature,
    Dimension,
    Length,
    Weight,
    Height,
    Speed,
    Area,
    Volume,
    Information
}
