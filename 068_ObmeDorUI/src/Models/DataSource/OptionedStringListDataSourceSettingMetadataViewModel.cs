/*
 * Presents a setting whose value is a list of strings chosen from options, exposing its type, its
 * localized options and its initialization strategy. Unlike the long and string optioned view
 * models, it has no AllowValueNotFromList and does not implement ICanLimitValuesToOptions.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.DataSource
{
    public class OptionedStringListDataSourceSettingMetadataViewModel : OptionedDataSourceSettingMetadataViewModel,IHasInitializeSettingOptions
    {
        private readonly IOptionedStringListDataSourceSettingMetadata _dataSourceSetting;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public OptionedStringListDataSourceSettingMetadataViewModel(
            IOptionedStringListDataSourceSettingMetadata dataSourceSetting,
            ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public override DataSourceSettingType Type => DataSourceSettingType.StringList;

        /// <summary>
        /// A new options view model is built on every access from the stored metadata and
        /// providers.
        /// </summary>
        public override ISettingsOptionsViewModel Options => new OptionsViewModelBuilder(_cultureProvider, _textCollectionProvider).BuildViewModel(_dataSourceSetting.Options);

        /// <summary>
        /// Mapped through Safe from InitializeStrategy each time it is read.
        /// </summary>
        public DataSourceSettingInitializationOptionsViewModel InitializationOptions => _dataSourceSetting.InitializeStrategy.Safe(s=>new DataSourceSettingInitializationOptionsViewModel(s));
    }
}
