/*
 * Caches localized date caption strings per culture and resource key in one shared concurrent
 * dictionary, loading each from the generated resource manager on first request.
 */
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;

namespace ObmeDor.Core.Date.Captions.Formatters
{
    public abstract class LocalizedStringCache
    {
        private static readonly ConcurrentDictionary<string, string> LocalizedTextLookup
            = new ConcurrentDictionary<string, string>();

        public static string GetLocalizedString(string key, CultureInfo culture)
        {
            // Prefixing the culture's LCID keeps one entry per culture for the same key.
            string localizedStringKey = culture.LCID.ToString(CultureInfo.InvariantCulture) + ";" + key;
            // Under contention the lookup may run more than once, but only one result is stored.
            return LocalizedTextLookup.GetOrAdd(localizedStringKey, k => DateLocalizationFormatterText.ResourceManager.GetString(key, culture));
        }
    }
}
