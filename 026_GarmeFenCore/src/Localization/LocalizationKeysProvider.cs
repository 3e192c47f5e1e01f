/*
 * Base class that turns a subclass's key list into exportable keys for a locale, reusing
 * translations already stored in an existing Language. A stored key is found by Name and UniqueId.
 * When the TranslationExportIgnoreScope switch is on, it can also be found by the unscoped part of
 * its name together with equivalent English. The stored translation is reused only if its English
 * still matches after trimming and newline normalization, and the subclass's PickLatestTranslation
 * decides the text that is emitted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pelvazo.Text;

namespace GarmeFen.Core.Localization
{
    public abstract class LocalizationKeysProvider : ILocalizationProvider
    {
        internal abstract string PickLatestTranslation(string persistedTranslation);
        protected abstract IReadOnlyList<LanguageKey> GetLocalizationKeys();

        /// <summary>
        /// Matches a bare \n that has no \r before it, so text that already uses \r\n is left
        /// alone.
        /// </summary>
        private static readonly Regex LineFeedWithoutCarriageReturn = new Regex(@"(?<!\r)\n", RegexOptions.Compiled);

        public IEnumerable<LanguageKey> GetExportableKeys (string locale, Language existingLanguage)
        {
            // Keys with blank English are never exported. Because the method is an iterator, this
            // line and the switch read run only when the result is first enumerated.
            var localizationKeys = GetLocalizationKeys().Where(key => key.EnglishValue.IsNotEmptyOrWhiteSpace()).ToList();
            var ignoreScope = CoreSwitch.TranslationExportIgnoreScope.Enabled;

            foreach (var key in localizationKeys)
            {
                var persistedKey = FindExistingKey(existingLanguage, key, ignoreScope);
                // Exported keys carry only Name, English, translation and Custom; UniqueId and
                // AutoTranslated are never set here.
                yield return persistedKey == null
                    ? new LanguageKey()
                    {
                        EnglishValue = key.EnglishValue,
                        Name = key.Name
                    }
                    : new LanguageKey
                    {
                        Custom = persistedKey.Custom,
                        TranslatedValue = AreEnglishValuesEquivalent(key.EnglishValue, persistedKey.EnglishValue)
                            ? PickLatestTranslation(persistedKey.TranslatedValue).NullIfEmpty()
                            : string.Empty,
                        EnglishValue = key.EnglishValue,
                        Name = key.Name
                    };
            }
        }

        private static LanguageKey FindExistingKey(Language existingLanguage, LanguageKey key, bool ignoreScope)
        {
            // A null existingLanguage gives null here, and the method then returns null at the
            // check below.
            var retVal = existingLanguage?.ResourceTextXml.Keys.FirstOrDefault(k => k.Equals(key));
            if (retVal == null)
            {
                if (!ignoreScope)
                {
                    return null;
                }

                if (existingLanguage == null)
                {
                    return null;
                }

                // Fallback for keys that moved to another scope: a key matches when the parts of
                // its name after the scope prefix agree and the English is equivalent.
                retVal = existingLanguage.ResourceTextXml.Keys.FirstOrDefault(k => MatchingNonScopeNameAndEnglishValue(k, key));
            }
            return retVal;
        }

        private static bool MatchingNonScopeNameAndEnglishValue(LanguageKey key1, LanguageKey key2)
        {
            return WithoutScopePrefix(key1).SequenceEqual(WithoutScopePrefix(key2)) && AreEnglishValuesEquivalent(key1.EnglishValue, key2.EnglishValue);
        }

        private static bool AreEnglishValuesEquivalent(string english1, string english2)
        {
            if (english1 == null || english2 == null)
            {
                return false;
            }
            return NormalizeEnglishValueForComparison(english1) == NormalizeEnglishValueForComparison(english2);
        }

        public static string NormalizeEnglishValueForComparison(string englishValue)
        {
            // Trimming comes first, then bare line feeds become CRLF. "A\nB" and " A\r\nB" both
            // normalize to "A\r\nB".
            return NormalizeNewLines(englishValue.Trim());
        }

        private static string NormalizeNewLines(string input)
        {
            return LineFeedWithoutCarriageReturn.Replace(input, "\r\n");
        }

        private static IEnumerable<string> WithoutScopePrefix(LanguageKey key)
        {
            // Keeps the last dot-separated segment and drops its first underscore-separated part.
            // "Forms.Main.Dialog_Save_Button" gives ["Save", "Button"].
            return key.Name.Split('.').Last().Split('_').Skip(1);
        }
    }
}
