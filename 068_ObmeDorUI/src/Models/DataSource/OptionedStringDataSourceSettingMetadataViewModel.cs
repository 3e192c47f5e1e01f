/*
 * Presents a string setting with a list of options: the options localized through the culture and
 * text providers, whether a value not in the list is accepted, and how the setting is initialized.
 * Because the metadata and providers are held, these computed properties are evaluated on each
 * read.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class OptionedStringDataSourceSettingMetadataViewModel : OptionedDataSourceSettingMetadataViewModel,
                                                                    IHasInitializeSettingOptions, ICanLimitValuesToOptions
    {
        /// <summary>
        /// Kept as the string-options interface so that the properties below can read Options,
        /// AllowValueNotFromList and InitializeStrategy.
        /// </summary>
        private readonly IOptionedStringDataSourceSettingMetadata _dataSourceSetting;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public OptionedStringDataSourceSettingMetadataViewModel(
            IOptionedStringDataSourceSettingMetadata dataSourceSetting,
            ICultureProvider cultureProvider,
            ITextCollectionProvider textCollectionProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public override DataSourceSettingType Type => DataSourceSettingType.String;
        /// <summary>
        /// Each access builds a new options view model with the current providers, and nothing is
        /// cached.
        /// </summary>
        public override ISettingsOptionsViewModel Options => new OptionsViewModelBuilder( _cultureProvider,_textCollectionProvider).BuildViewModel(_dataSourceSetting.Options);
        public bool AllowValueNotFromList => _dataSourceSetting.AllowValueNotFromList;
        /// <summary>
        /// Mapped through Safe from InitializeStrategy each time it is read.
        /// </summary>
        public DataSourceSettingInitializationOptionsViewModel InitializationOptions => _dataSourceSetting.InitializeStrategy.Safe(s=>new DataSourceSettingInitializationOptionsViewModel(s));
    }
}
