/*
 * Sources a calculation's time zone can come from: an input column, a parameter, or a time zone
 * id, numbered 0 to 2.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [TypeScriptEnum(nameof(ObmeDor) + "." + nameof(UI))]
    [LocalizableEnum(typeof(CalculationTimeZoneSourceText))]
    public enum CalculationTimeZoneSource
    {
        InputColumn = 0,
        Parameter = 1,
        TimeZoneId = 2,
    }
}
