/*
 * Two calendar kinds, Regular and Fiscal. Regular, the first member, is the default value; the
 * attributes tie the enum to CalendarTypeText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.Date
{
    [LocalizableEnum(typeof(CalendarTypeText))]
    [JavaScriptEnum("ObmeDor.UI.DateSettings")]
    public enum CalendarType
    {
        Regular,
        Fiscal
    }
}
