using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Api
{
    /// <summary>
    /// The cultures the browser script formats with (the client's setupCultureInfo): the content
    /// culture's name and the formatting culture's name, number separators and date/time patterns.
    /// Sent after a settings change so the page formats with the new culture without a reload
    /// (028's UserSettings, UpdateUserSettingsResponse).
    /// </summary>
    [UsedInTypeScript]
    public record ClientCultureInfo(
        string ContentCulture,
        string FormattingCulture,
        string DecimalSeparator,
        string GroupSeparator,
        string ShortDatePattern,
        string ShortTimePattern,
        int FirstDayOfWeek
    );
}
