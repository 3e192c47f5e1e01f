/*
 * Wraps another text collection provider and adds two generated setting labels, keyed by
 * GeneratedLabelKeys, whose texts come from the DataSourceText resources for the requested
 * culture. The collection name passes through unchanged.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Modules
{
    class DataSourceGeneratedSettingTextCollectionProvider : ITextCollectionProvider
    {
        private ITextCollectionProvider _inner;

        public DataSourceGeneratedSettingTextCollectionProvider(ITextCollectionProvider inner)
        {
            _inner = inner;
        }

        public string CollectionName => _inner.CollectionName;

        public TextCollection TextCollection(CultureInfo culture)
        {
            // The inner texts come first and the generated pair is appended, then ToDictionarySafe
            // builds the lookup from both, so a key present in both is resolved by that helper.
            return new TextCollection(_inner.TextCollection(culture).GetValues().Select(kv => kv).Concat(GeneratedSettingText(culture)).ToDictionarySafe(k => k.Key, k => k.Value));
        }

        private static IEnumerable<KeyValuePair<string, string>> GeneratedSettingText(CultureInfo culture)
        {

            return new[]
            {
                KeyValuePair.Create(GeneratedLabelKeys.SelectedCompaniesLabel, DataSourceText.ResourceManager.GetString("SelectedCompaniesSettingLabel", culture)),
                KeyValuePair.Create(GeneratedLabelKeys.PrimaryCompanyLabel, DataSourceText.ResourceManager.GetString("PrimaryCompanySettingLabel", culture))
            };
        }
    }
}
