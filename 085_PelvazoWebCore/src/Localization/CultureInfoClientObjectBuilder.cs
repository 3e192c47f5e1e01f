using System.Globalization;
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.Localization
{
    /// <summary>
    /// Builds the browser's culture information from a set of cultures (028's UserSettings pushes it
    /// to the page after the user's cultures change).
    /// </summary>
    public static class CultureInfoClientObjectBuilder
    {
        public static ClientCultureInfo ClientCultureInfo(CultureSet cultures)
        {
            CultureInfo formatting = cultures.Formatting;
            return new ClientCultureInfo(
                cultures.Content.Name,
                formatting.Name,
                formatting.NumberFormat.NumberDecimalSeparator,
                formatting.NumberFormat.NumberGroupSeparator,
                formatting.DateTimeFormat.ShortDatePattern,
                formatting.DateTimeFormat.ShortTimePattern,
                (int)formatting.DateTimeFormat.FirstDayOfWeek);
        }
    }
}
