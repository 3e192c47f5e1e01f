/*
 * Extends the optioned string setting view model with form layout data: row and column, label and
 * tooltip keys, and the overridable flag. The constructor hands the UI metadata and all providers
 * to the base class. It then copies these five values once into get-only properties, while options
 * and initialization are still computed by the base class on each read.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class OptionedStringDataSourceUISettingMetadataViewModel : OptionedStringDataSourceSettingMetadataViewModel,
                                                                      IOptionedDataSourceUISettingMetadataViewModel
    {
        public OptionedStringDataSourceUISettingMetadataViewModel(
            IOptionedStringDataSourceUISettingMetadata dataSourceSetting,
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
