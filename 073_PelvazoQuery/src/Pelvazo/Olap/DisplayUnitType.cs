/*
 * Each unit's value equals its multiple: None is 1, Millions is 1000 * 1000 = 1,000,000, and Auto
 * is 0.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using Pelvazo.Query;

namespace Pelvazo.Olap
{
    [LocalizableEnum(typeof(FormattedNumberText))]
    [TypeScriptEnum("Pelvazo.Resources")]
    public enum DisplayUnitType
    {
        None = 1,
        Thousands = 1000,
        Millions = 1000 * 1000,
        Billions = 1000 * 1000 * 1000,
        Auto = 0
    }
}
