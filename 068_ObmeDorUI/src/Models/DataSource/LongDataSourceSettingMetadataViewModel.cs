/*
 * Long-integer setting view models: the base class reports the Long type, and the UI subclass adds
 * the grid row and column, the label and tooltip keys and the overridable flag.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class LongDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public LongDataSourceSettingMetadataViewModel(ILongDataSourceSettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Long;
    }

    /// <summary>
    /// Copies its five layout values in the constructor, while the inherited key, OAuth flag and
    /// disabled condition still read through to the metadata on each access.
    /// </summary>
    public class LongDataSourceUISettingMetadataViewModel : LongDataSourceSettingMetadataViewModel, IDataSourceUISettingMetadataViewModel
    {
        public LongDataSourceUISettingMetadataViewModel(ILongDataSourceUISettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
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
