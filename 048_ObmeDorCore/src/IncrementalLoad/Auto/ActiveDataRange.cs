/*
 * Nine span options run from Inactive through one month to ten years, then AllActive. Members take
 * the values 0 to 8 in declaration order.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad.Auto
{
    [LocalizableEnum(typeof(ActiveDataRangeText))]
    [JavaScriptEnum("ObmeDor.Core.IncrementalLoad")]
    public enum ActiveDataRange
    {
        Inactive,
        OneMonth,
        ThreeMonths,
        SixMonths,
        OneYear,
        TwoYears,
        FiveYears,
        TenYears,
        AllActive
    }
}
