using Pelvazo.Attributes;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// The numeric values are exposed to script code, so existing members must keep their numbers.
    /// </summary>
    [JavaScriptEnum("Pelvazo")]
    public enum DateTimeFormat
    {
        LongDateLongTime = 0,
        ShortDateLongTime = 1,
        LongDateShortTime = 2,
        ShortDateShortTime = 3,
        ShortDate = 4,
        LongDate = 5,
        ShortTime = 6,
        LongTime = 7,
        // Named by 028's ResourcePane (another version; the client formats by this name); appended.
        LongWithoutTimeZone = 8
    }
}
