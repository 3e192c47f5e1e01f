/*
 * Merges incoming language data into the stored language for its locale, or creates a new Language
 * when the store has none. WriteLanguageToPersistence relies on the IsNewLanguage and
 * ImportedLanguage state left by the most recent Import, so Import must run first, and its result
 * should be checked. That state decides whether the language is created or saved. The static
 * helpers run both steps for translations embedded in the assembly that defines Language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Settings;
using Pelvazo.Collections;

namespace GarmeFen.Core.Localization
{
    public class LanguageImporter
    {
        #region Properties

        private bool IsNewLanguage { get; set; }
        private Language ImportedLanguage { get; set; }

        private LanguageData ImportedData => ImportedLanguage.ResourceTextXml;

        #endregion

        #region Import

        public LanguageImportResult Import (byte[] blob)
        {

            // Deserialize returns null when the bytes yield no element, and the next overload
            // turns that into the invalid-file message.
            LanguageData incomingLanguageData = LanguageData.Deserialize(blob);

            return Import(incomingLanguageData);
        }

        public LanguageImportResult Import (LanguageData incomingLanguageData)
        {
            
            if (incomingLanguageData == null)
            {
                return new LanguageImportResult(CoreSettingsText.Message_LanguageFileNotValid);
            }

            // Reset on every call because one importer instance may be reused for several imports.
            IsNewLanguage = false;

            // get the language from persistence or create a new one from the blob.
            ImportedLanguage = PersistenceSettings.Manager.GetLanguage(incomingLanguageData.Locale);
            if (ImportedLanguage == null)
            {
                IsNewLanguage = true;
                ImportedLanguage = new Language(incomingLanguageData);
            }
            else
            {
                // When UpdateWith reports no change, the call returns here, before pruning, and
                // the stored language is left untouched.
                if (!ImportedData.UpdateWith(incomingLanguageData))
                {
                    return new LanguageImportResult(CoreSettingsText.Message_LanguageNoNewChanges);
                }
            }

            // drop all keys with empty translated value or empty original value
            ImportedData.RemoveInvalidKeys();

            // If pruning left no keys, the call reports no new changes and returns no language to
            // persist.
            if (ImportedData.Keys.None())
            {
                return new LanguageImportResult(CoreSettingsText.Message_LanguageNoNewChanges);
            }

            return new LanguageImportResult(ImportedLanguage);
        }

        public void WriteLanguageToPersistence ()
        {
            // A language that came from persistence is saved; one built from the incoming data is
            // created.
            if (IsNewLanguage == false)
            {
                PersistenceSettings.Manager.SaveLanguage(ImportedLanguage);
            }
            else
            {
                PersistenceSettings.Manager.CreateLanguage(ImportedLanguage);
            }
        }

        public static void ImportEmbeddedTranslations(IEnumerable<string> locales)
        {
            foreach (var locale in locales)
            {
                ImportEmbeddedTranslation(locale);
            }
        }

        public static bool ImportEmbeddedTranslation(string locale)
        {
            var language = new AssemblyLanguageProvider(Assembly.GetAssembly(typeof(Language))).GetLanguage(locale);
            // A locale with no embedded translation returns false without touching persistence.
            return language != null && ImportAndPersistLanguage(language);
        }

        private static bool ImportAndPersistLanguage(Language embeddedLanguage)
        {
            // A fresh importer is used for each language, so per-import state never carries over
            // between locales.
            var languageImporter = new LanguageImporter();
            var importResult = languageImporter.Import(embeddedLanguage.ResourceTextXml);
            // The language is persisted only when the import returns no message.
            if (!importResult.HasError)
            {
                languageImporter.WriteLanguageToPersistence();
                return true;
            }
            return false;
        }

        #endregion
    }
}
