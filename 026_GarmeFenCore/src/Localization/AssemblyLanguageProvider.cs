/*
 * Loads a translation for a locale from the embedded resources of one assembly. It looks for a
 * manifest resource whose name contains the file name built from the locale. It reads that
 * resource's bytes, deserializes them into LanguageData and wraps the result in a Language; if no
 * resource matches, it returns null.
 */
using System.Linq;
using System.Reflection;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace GarmeFen.Core.Localization
{
    public class AssemblyLanguageProvider : ILanguageProvider
    {
        private const string TranslationFilePrefix = "GarmeFenTranslation_";
        private const string TranslationFilePostfix = ".xml";

        private readonly Assembly _assembly;

        public AssemblyLanguageProvider(Assembly assembly)
        {
            _assembly = assembly;
        }
        
        public Language GetLanguage(string locale)
        {
            var languageName = GetLanguageResourceName(locale);

            return languageName.IsNullOrEmpty() ? null :
                new Language(LanguageData.Deserialize(_assembly.GetEmbeddedResourceBytes(languageName)));
        }

        public string GetLanguageResourceName(string locale)
        {
            // Matching uses Contains, so a resource name with a namespace prefix in front of
            // "GarmeFenTranslation_de.xml" still matches. If several names match, the first one
            // listed wins.
            return _assembly.GetManifestResourceNames()
                .FirstOrDefault(name => name.Contains(TranslationFileName(locale)));
        }

        /// <summary>
        /// For "de" this gives "GarmeFenTranslation_de.xml".
        /// </summary>
        public static string TranslationFileName(string locale)
        {
            return TranslationFilePrefix + locale + TranslationFilePostfix;
        }
    }
}
