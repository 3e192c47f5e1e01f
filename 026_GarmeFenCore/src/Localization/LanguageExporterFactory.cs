/*
 * Instance wrapper over StaticLanguageExporterFactory, so every exporter it hands out uses the
 * providers assigned statically at call time.
 */
namespace GarmeFen.Core.Localization
{
    public class LanguageExporterFactory : ILanguageExporterFactory
    {
        public ILanguageExporter GetExporter (string locale)
        {
            return StaticLanguageExporterFactory.GetExporter(locale);
        }
    }
}
