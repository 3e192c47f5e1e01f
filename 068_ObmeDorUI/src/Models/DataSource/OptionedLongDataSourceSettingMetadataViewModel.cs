/*
 * Presents a long-valued setting that offers a list of options, exposing those options, whether a
 * value outside the list is allowed, and the initialization strategy. The metadata object and the
 * providers are held rather than copied. As a result, every read of Options or
 * InitializationOptions builds a fresh view model from the current metadata.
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
    public class OptionedLongDataSourceSettingMetadataViewModel : OptionedDataSourceSettingMetadataViewModel,
                                                                  IHasInitializeSettingOptions, ICanLimitValuesToOptions
    {
        private readonly IOptionedLongDataSourceSettingMetadata _dataSourceSetting;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public OptionedLongDataSourceSettingMetadataViewModel(
            IOptionedLongDataSourceSettingMetadata dataSourceSetting,
            ICultureProvider cultureProvider,
            ITextCollectionProvider textCollectionProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Long;
        /// <summary>
        /// The localized options are rebuilt through OptionsViewModelBuilder on each access and are
        /// not cached, so repeated reads repeat that work.
        /// </summary>
        public override ISettingsOptionsViewModel Options => new OptionsViewModelBuilder( _cultureProvider,_textCollectionProvider).BuildViewModel(_dataSourceSetting.Options);
        public bool AllowValueNotFromList => _dataSourceSetting.AllowValueNotFromList;
        /// <summary>
        /// Built through Safe from the setting's InitializeStrategy, again on every read.
        /// </summary>
        public DataSourceSettingInitializationOptionsViewModel InitializationOptions => _dataSourceSetting.InitializeStrategy.Safe(s=>new DataSourceSettingInitializationOptionsViewModel(s));
    }
}
