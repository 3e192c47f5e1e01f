/*
 * Adds presentation data to the string setting view model: placeholder text, the kind of input
 * control, grid row and column, label and tooltip keys, and the overridable flag. Every value is
 * copied from the UI metadata in the constructor and exposed read-only.
 */
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class StringDataSourceUISettingMetadataViewModel : StringDataSourceSettingMetadataViewModel,
                                                              IDataSourceUISettingMetadataViewModel
    {
        public StringDataSourceUISettingMetadataViewModel(
            IStringDataSourceUISettingMetadata dataSourceSetting,
            IDisabledOnConditionConverter disabledOnConditionConverter) :
            base(dataSourceSetting, disabledOnConditionConverter)
        {
            Placeholder = dataSourceSetting.Placeholder;
            // The metadata's control type is converted to the UI's StringSettingControl through
            // ConvertByName instead of being stored as it is.
            ControlType = dataSourceSetting.ControlType.ConvertByName<StringSettingControl>();
            Row = dataSourceSetting.Row;
            Column = dataSourceSetting.Column;

            LabelKey = dataSourceSetting.LabelKey;
            TooltipKey = dataSourceSetting.TooltipKey;
            Overridable = dataSourceSetting.Overridable;
        }

        public string Placeholder { get; }
        public StringSettingControl ControlType { get; }
        public int Row { get; }
        public int Column { get; }
        public string LabelKey { get; }
        public string TooltipKey { get; }
        public bool Overridable { get; }
    }
}
