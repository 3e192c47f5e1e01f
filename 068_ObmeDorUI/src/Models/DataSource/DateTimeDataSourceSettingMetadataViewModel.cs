/*
 * Date-time setting view models: the base class reports the DateTime type, and the UI subclass
 * adds the grid position, label and tooltip keys and the overridable flag from UI metadata.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class DateTimeDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public DateTimeDataSourceSettingMetadataViewModel(IDateTimeDataSourceSettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.DateTime;
    }

    /// <summary>
    /// The inherited properties read the metadata on each access, but these layout values are read
    /// once in the constructor and stay fixed for the object's lifetime.
    /// </summary>
    public class DateTimeDataSourceUISettingMetadataViewModel : DateTimeDataSourceSettingMetadataViewModel, IDataSourceUISettingMetadataViewModel
    {
        public DateTimeDataSourceUISettingMetadataViewModel(IDateTimeDataSourceUISettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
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
