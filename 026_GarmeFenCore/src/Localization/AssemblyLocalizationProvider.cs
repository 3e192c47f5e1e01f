/*
 * Builds the full list of localization keys from the compiled .resources embedded in every
 * assembly the assembly provider supplies. For each resource it reads the English resource set and
 * yields one key per string entry, carrying the English text. The list is built on the first
 * request and then kept in _localizations for the life of the instance. Persisted translations
 * pass through PickLatestTranslation unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Pelvazo.Reflection.Assemblies;

namespace GarmeFen.Core.Localization
{
    public class AssemblyLocalizationProvider : LocalizationKeysProvider
    {
        private readonly IPelvazoAssemblyProvider _assemblyProvider;
        private IReadOnlyList<LanguageKey> _localizations;
        private const string ExcludedResourceSuffix = "_NonLocal";

        public AssemblyLocalizationProvider(IPelvazoAssemblyProvider assemblyProvider)
        {
            _assemblyProvider = assemblyProvider;

        }

        protected override IReadOnlyList<LanguageKey> GetLocalizationKeys()
        {
            // ToList runs the lazy iterator once and stores the result, so later calls reuse the
            // same list and do not scan the assemblies again.
            return _localizations ?? (_localizations = PopulateLocalizations().ToList());
        }

        internal override string PickLatestTranslation(string persistedTranslation)
        {
            return persistedTranslation;
        }

        private IEnumerable<LanguageKey> PopulateLocalizations()
        {
            var assemblies = _assemblyProvider.Assemblies;
            foreach (var assembly in assemblies)
            {
                // Removing ".resources" turns "Foo.Strings.resources" into "Foo.Strings", which is
                // the base name ResourceManager takes. Names ending in "_NonLocal" are dropped,
                // whatever their case.
                var resxFiles = assembly.GetManifestResourceNames()
                    .Where(s => s.EndsWith(value: ".resources", comparisonType: StringComparison.Ordinal))
                    .Select(s => s.Replace(".resources" , String.Empty))
                    .Where(s => !ResourceIsExcluded(s));
                
                foreach (var resxResourceName in resxFiles)
                {
                    var resourceManager = new ResourceManager(resxResourceName, assembly);
                    // With tryParents set to true, a resource that has no "en" set falls back to
                    // its parent resources, so its neutral strings serve as the English values.
                    var englishResx = resourceManager.GetResourceSet(CultureInfo.GetCultureInfo("en"), createIfNotExists: true, tryParents: true);

                    foreach (DictionaryEntry entry in englishResx)
                    {
                        var key = (string)entry.Key;
                        // Entries that are not strings, such as images, produce no key.
                        if (!(entry.Value is string))
                            continue;
                        // The key name joins the base name and the entry key, so entry "Title" in
                        // "Foo.Strings" becomes "Foo.Strings_Title".
                        yield return new LanguageKey
                        {
                            Name = resxResourceName + "_" + key,
                            EnglishValue = englishResx.GetString(key, ignoreCase: true)
                        };
                    }
                }
            }
        }

        private static bool ResourceIsExcluded(string resourceName)
        {
            return resourceName.EndsWith(ExcludedResourceSuffix, StringComparison.OrdinalIgnoreCase);
        }
    }
}
