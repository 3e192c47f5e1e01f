/*
 * Extends the character-setting view model with the layout data a settings form needs: grid row
 * and column, label and tooltip keys, and whether the setting can be overridden. The constructor
 * passes every dependency on to the base class. It then copies these five values once into
 * get-only properties, so later changes to the metadata object are not reflected here.
 */
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class OptionedCharacterDataSourceUISettingMetadataViewModel : OptionedCharacterDataSourceSettingMetadataViewModel,
                                                                          IOptionedDataSourceUISettingMetadataViewModel
    {


        public OptionedCharacterDataSourceUISettingMetadataViewModel(
            IOptionedCharacterDataSourceUISettingMetadata dataSourceSetting, ICultureProvider cultureProvider,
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
