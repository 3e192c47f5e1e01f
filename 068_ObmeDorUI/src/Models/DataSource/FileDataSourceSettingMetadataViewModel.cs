/*
 * File setting view models: the base class reports the File type, and the UI subclass copies
 * layout values plus the IsSensitive flag from UI metadata when it is constructed.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class FileDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public FileDataSourceSettingMetadataViewModel(IFileDataSourceSettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.File;
    }

    /// <summary>
    /// Besides the grid position, the label and tooltip keys and the overridable flag, this class
    /// carries IsSensitive. All of these are read once in the constructor, so later changes to the
    /// metadata object are not reflected.
    /// </summary>
    [UsedInTypeScript]
    public class FileDataSourceUISettingMetadataViewModel : FileDataSourceSettingMetadataViewModel, IDataSourceUISettingMetadataViewModel
    {
        public FileDataSourceUISettingMetadataViewModel(IFileDataSourceUISettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter)
            : base(dataSourceSetting, disabledOnConditionConverter)
        {
            Row = dataSourceSetting.Row;
            Column = dataSourceSetting.Column;
            LabelKey = dataSourceSetting.LabelKey;
            TooltipKey = dataSourceSetting.TooltipKey;
            Overridable = dataSourceSetting.Overridable;
            // IsSensitive comes only from the UI metadata interface; the non-UI File view model
            // does not expose it.
            IsSensitive = dataSourceSetting.IsSensitive;
        }

        public int Row { get; }
        public int Column { get; }
        public string LabelKey { get; }
        public string TooltipKey { get; }
        public bool Overridable { get; }
        public bool IsSensitive { get; }
    }
}
