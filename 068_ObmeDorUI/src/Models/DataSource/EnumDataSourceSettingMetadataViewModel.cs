/*
 * Enum setting view models. The base class reports the Enum type and builds its options view model
 * from the metadata's options through OptionsViewModelBuilder, which is why it needs the culture
 * and text-collection providers. The UI subclass adds layout values and a control type, all read
 * once at construction.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class EnumDataSourceSettingMetadataViewModel : OptionedDataSourceSettingMetadataViewModel
    {
        private readonly IEnumDataSourceSettingMetadata _dataSourceSetting;
        private readonly ICultureProvider _cultureProvider;
        private readonly ITextCollectionProvider _textCollectionProvider;

        public EnumDataSourceSettingMetadataViewModel(IEnumDataSourceSettingMetadata dataSourceSetting, ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            _cultureProvider = cultureProvider;
            _textCollectionProvider = textCollectionProvider;
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Enum;
        /// <summary>
        /// A new builder and a new options view model are created on every read, so nothing is
        /// cached here and captions reflect the content culture at the moment they are read.
        /// </summary>
        public override ISettingsOptionsViewModel Options =>
            new OptionsViewModelBuilder(_cultureProvider,_textCollectionProvider)
            .BuildViewModel(_dataSourceSetting.Options);
    }

    [UsedInTypeScript]
    public class EnumDataSourceUISettingMetadataViewModel : EnumDataSourceSettingMetadataViewModel, IOptionedDataSourceUISettingMetadataViewModel
    {
        public EnumDataSourceUISettingMetadataViewModel(IEnumDataSourceUISettingMetadata dataSourceSetting, ICultureProvider cultureProvider, ITextCollectionProvider textCollectionProvider, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter)
        {
            Row = dataSourceSetting.Row;
            Column = dataSourceSetting.Column;
            LabelKey = dataSourceSetting.LabelKey;
            TooltipKey = dataSourceSetting.TooltipKey;
            Overridable = dataSourceSetting.Overridable;
            // ControlType is the only value that is not copied straight across; it goes through
            // ConvertByName to become an EnumSettingControl.
            ControlType = dataSourceSetting.ControlType.ConvertByName<EnumSettingControl>();
        }

        public int Row { get; }
        public int Column { get; }
        public string LabelKey { get; }
        public string TooltipKey { get; }
        public bool Overridable { get; }
        public EnumSettingControl ControlType { get; }
    }
}
