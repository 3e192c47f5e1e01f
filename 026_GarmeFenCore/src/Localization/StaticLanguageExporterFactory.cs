/*
 * Process-wide holder of the providers used to build exporters. The properties are read at each
 * GetExporter call, so reassigning them affects only exporters created afterwards. With no
 * localization providers, the exporters produce empty key lists.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Localization
{
    public static class StaticLanguageExporterFactory
    {
        public static IEnumerable<ILocalizationProvider> LocalizationProviders { get; set; }
        public static IEnumerable<ILanguageProvider> LanguageProviders { get; set; }

        public static ILanguageExporter GetExporter (string locale)
        {
            return new LanguageExporter(locale,LocalizationProviders, LanguageProviders);
        }
    }
}
