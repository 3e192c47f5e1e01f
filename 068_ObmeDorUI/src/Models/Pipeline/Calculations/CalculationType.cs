/*
 * Calculation kinds, numbered 0 to 2: SQL expression, time zone conversion and template, with
 * localized display text.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [TypeScriptEnum(nameof(ObmeDor) + "." + nameof(UI))]
    [LocalizableEnum(typeof(CalculationTypeText))]
    public enum CalculationType
    {
        SqlExpression = 0,
        TimeZoneConversion = 1,
        Template = 2,
    }
}
