/*
 * View model for a character setting that offers options. It reports the Character type, builds
 * its options view model on demand, and exposes whether values outside the list are allowed and
 * how the setting is initialized.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.DataSource
{
    public class OptionedCharacterDataSourceSettingMetadataViewModel : OptionedDataSourceSettingMetadataViewModel, IHasInitializeSettingOptions, ICanLimitValuesToOptions
    {
        private readonly IOptionedCharacterDataSourceSettingMetadata _dataSourceSetting;
        private readonly ICultureProvider cultureProvider;
        private readonly ITextCollectionProvider textCollectionProvider;

        public OptionedCharacterDataSourceSettingMetadataViewModel(IOptionedCharacterDataSourceSettingMetadata dataSourceSetting, ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            this.cultureProvider = cultureProvider;
            this.textCollectionProvider = textCollectionProvider;
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Character;

        /// <summary>
        /// Follows the same pattern as the enum view model: both the builder and the options view
        /// model are recreated on every read.
        /// </summary>
        public override ISettingsOptionsViewModel Options =>
            new OptionsViewModelBuilder(cultureProvider, textCollectionProvider)
                .BuildViewModel(_dataSourceSetting.Options);

        public bool AllowValueNotFromList => _dataSourceSetting.AllowValueNotFromList;
        /// <summary>
        /// Recomputed on each read from the metadata's InitializeStrategy by way of Safe, so this
        /// object never stores an initialization view model.
        /// </summary>
        public DataSourceSettingInitializationOptionsViewModel InitializationOptions =>
            _dataSourceSetting.InitializeStrategy.Safe(s => new DataSourceSettingInitializationOptionsViewModel(s));
    }
}
