/*
 * Builds the validation rules for a string setting whose value is picked from options, reading the
 * setting from the data source through its metadata. Rules is an iterator, so nothing runs until a
 * caller enumerates it, including the blocking fetch of the package's text collection. The
 * deprecation rule comes first, then the rules that the metadata flags call for.
 */
using System.Collections.Generic;
using System.Threading;
using GarmeFen.Core.Cultures;
using ObmeDor.Core.Source;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.DataSource.Settings;
using ObmeDor.UI.DataSource;
using ObmeDor.UICommon;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Text;

namespace ObmeDor.UI.DataSourceMetadata.Validation
{
    public class OptionedStringDataSourceSettingRuleSet : IOptionedDataSourceSettingRuleSet<IOptionedStringDataSourceSettingMetadata>
    {
        private readonly ICultureProvider _cultureProvider;
        private readonly ILatestDataSourceTextCollectionProvider _dataSourceTextCollectionProvider;

        public OptionedStringDataSourceSettingRuleSet(
            ICultureProvider cultureProvider,
            ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider
        )
        {
            _cultureProvider = cultureProvider;
            _dataSourceTextCollectionProvider = dataSourceTextCollectionProvider;
        }

        public IEnumerable<IValidationRule> Rules(IConfiguredDataSource dataSource, IOptionedStringDataSourceSettingMetadata settingMetadata, ISafeLazyLabeledOptionProvider labeledOptions, ValidationContext validationContext, CancellationToken cancellationToken)
        {
            var fieldOption = dataSource
                .Settings.FindUsingMetadata(settingMetadata);

            var optionCaption = new SettingOptionCaption(fieldOption.Value, fieldOption.Caption);

            // This trimmed copy is used only for the emptiness checks, while the option caption
            // above keeps the untrimmed value.
            var value = fieldOption.Value.Trim();
            var textCollectionProvider = _dataSourceTextCollectionProvider.BlockAndGetTextCollectionProvider(dataSource.PackageId);


            yield return new DataSourceSettingIsNotDeprecatedValidationRule(settingMetadata, validationContext, _cultureProvider, textCollectionProvider);

            if (!settingMetadata.CanBeEmpty)
            {
                yield return new MetadataBasedDataSourceFieldIsNotEmptyValidationRule(settingMetadata, value, _cultureProvider, validationContext, textCollectionProvider);
            }

            // An empty required value already gets the not-empty rule, so the list rule is skipped
            // in that case. For example, with CanBeEmpty false and a value of "  ", trimming gives
            // "", and only the empty-field rule is produced.
            if (!settingMetadata.AllowValueNotFromList && !EmptyFieldRuleIsInvalid(settingMetadata, value))
            {
                yield return new MetadataBasedDataSourceSelectedOptionInOptionListValidationRule(settingMetadata, optionCaption, labeledOptions, _cultureProvider, validationContext, textCollectionProvider);
            }
        }

        /// <summary>
        /// True only when the field is required and the trimmed value is null or empty.
        /// </summary>
        private static bool EmptyFieldRuleIsInvalid(IOptionedStringDataSourceSettingMetadata settingMetadata, string value)
        {
            return !settingMetadata.CanBeEmpty && value.IsNullOrEmpty();
        }
    }
}
