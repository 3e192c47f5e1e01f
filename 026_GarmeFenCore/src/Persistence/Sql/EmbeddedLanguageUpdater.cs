/*
 * Imports embedded translations only for cultures that are both supported and currently available,
 * matching them by culture name.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
    public class EmbeddedLanguageUpdater : IEmbeddedLanguageUpdater
    {
        private readonly AvailableCultures _availableCultures;

        public EmbeddedLanguageUpdater(AvailableCultures availableCultures)
        {
            _availableCultures = availableCultures;
        }

        public void UpdateEmbeddedLanguages()
        {
            IEnumerable<string> availableCultures = _availableCultures.Value.Select(c => c.Name);

            // Intersect keeps supported names that also appear among the available names, without
            // duplicates. For example, supported {en, de} and available {de, fr} imports only de.
            LanguageImporter.ImportEmbeddedTranslations(Settings.New.AvailableCultures.SupportedCultures.Intersect(availableCultures));
        }
    }
}
