/*
 * Adds grid placement, label and tooltip keys and the overridable flag to the optioned long
 * setting view model, for settings placed in a form layout. The same UI metadata object is handed
 * to the base constructor. The five layout values are copied from it once, while the base class
 * still reads options, free-value permission and initialization live.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class OptionedLongDataSourceUISettingMetadataViewModel : OptionedLongDataSourceSettingMetadataViewModel,
                                                                    IOptionedDataSourceUISettingMetadataViewModel
    {
        public OptionedLongDataSourceUISettingMetadataViewModel(
            IOptionedLongDataSourceUISettingMetadata dataSourceSetting,
            ICultureProvider cultureProvider,
            ITextCollectionProvider textCollectionProvider,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, cultureProvider, textCollectionProvider, disabledOnConditionConverter)
        {
            Row = dataSourceSetting.Row;
            Column = dataSourceSetting.Column;

            LabelKey = dataSourceSetting.LabelKey;
            TooltipKey = dataSourceSetting.TooltipKey;
            Overridable = dataSourceSetting.Overridable;
        }

        public int Row { get; }
        public int Column { get; }
        public string LabelKey { get; }
        public string TooltipKey { get; }
        public bool Overridable { get; }
    }
}
