/*
 * Builds, as a lazy iterator, the validation rules for one configured string-list setting whose
 * values come from an option list. The setting is found by its metadata, its values are turned
 * into value-and-caption pairs, and the package's text collection is fetched once and shared by
 * every rule that shows localized text. Rules come out in a fixed order: deprecation, emptiness,
 * one membership rule per value, then the company rules.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UICommon;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    /// <summary>
    /// The rules of an optioned string-list setting (written from its one caller, DataSourceSettingRuleSet, and its
    /// siblings, the optioned string and long rule sets): the deprecation rule; a list that may not be empty must
    /// hold a value; each value must be offered unless values outside the list are allowed; the data source's
    /// selected-companies setting also gets the company rules.
    /// </summary>
    public class OptionedStringListDataSourceSettingRuleSet : IOptionedDataSourceSettingRuleSet<IOptionedStringListDataSourceSettingMetadata>
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;
        private readonly IDataSourceCompanySettingRuleSet _dataSourceCompanySettingRuleSet;

        public OptionedStringListDataSourceSettingRuleSet(ICultureProvider cultureProvider,
            ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider,
            IDataSourceCompanySettingRuleSet dataSourceCompanySettingRuleSet)
        {
            _cultureProvider = cultureProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
            _dataSourceCompanySettingRuleSet = dataSourceCompanySettingRuleSet;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, IOptionedStringListDataSourceSettingMetadata settingMetadata,
            ISafeLazyLabeledOptionProvider labeledOptions, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            // Because this method is an iterator, this lookup and the two steps after it run on
            // the first enumeration step, not when Rules is called.
            var setting = dataSource.Settings.FindUsingMetadata(settingMetadata);
            // The list is built once, so the emptiness rule and every per-value rule see the same
            // values; a setting holding three values yields three membership rules.
            var values = setting.Value.Select(v => new SettingOptionCaption(v.Value, v.Caption)).ToList();
            var textCollectionProvider = _dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);

            yield return new DataSourceSettingIsNotDeprecatedValidationRule(settingMetadata, validationContext, _cultureProvider, textCollectionProvider);

            if (!settingMetadata.CanBeEmpty)
            {
                yield return new ListSettingIsNotEmptyValidationRule(settingMetadata, values, _cultureProvider, validationContext, textCollectionProvider);
            }

            if (!settingMetadata.AllowValuesNotInList)
            {
                // Each value gets its own rule, so a value listed twice is checked twice.
                foreach (var value in values)
                {
                    yield return new MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(settingMetadata, value, labeledOptions,
                        _cultureProvider, validationContext, textCollectionProvider);
                }
            }

            // When the data source has no company options, the right side is null, so a setting
            // with a non-null key never gets the company rules.
            if (settingMetadata.Key == dataSource.Capabilities.CompanyOptions?.SettingKey)
            {
                // The company rules are passed on one at a time, so they stay lazy along with the
                // rest.
                foreach (var rule in _dataSourceCompanySettingRuleSet.CreateRules(setting, dataSource, validationContext, cancellationToken))
                {
                    yield return rule;
                }
            }
        }
    }
}
