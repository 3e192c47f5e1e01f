/*
 * Lists the exportable language keys for a locale, given its existing Language.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Localization
{
    public interface ILocalizationProvider
    {
        IEnumerable<LanguageKey> GetExportableKeys(string locale, Language existingLanguage);
    }
}
