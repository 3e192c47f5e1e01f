/*
 * Adds form layout data to the password setting view model: grid row and column, label and tooltip
 * keys, and whether the setting is overridable. The constructor copies these from the UI metadata
 * once, after the base constructor has run, so they stay fixed for the life of the object.
 */
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class PasswordDataSourceUISettingMetadataViewModel : PasswordDataSourceSettingMetadataViewModel,
                                                                    IDataSourceUISettingMetadataViewModel
    {
        public PasswordDataSourceUISettingMetadataViewModel(
            IPasswordDataSourceUISettingMetadata dataSourceSetting,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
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
