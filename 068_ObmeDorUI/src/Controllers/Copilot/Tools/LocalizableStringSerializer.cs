/*
 * Reduces a localizable string to the value of its first translation, or to the text UNKNOWN when
 * the string itself is null.
 */
using System.Linq;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

namespace ObmeDor.UI.Controllers.Copilot.Tools
{
    public static class LocalizableStringSerializer
    {
        public static string? SerializedLocalizableString(SLocalizableString? localizableString) => localizableString switch
        {
            null => "UNKNOWN",
            _ => localizableString.Translations.FirstOrDefault().Value
        };
    }
}
