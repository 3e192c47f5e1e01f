/*
 * Reports a string list setting as DataSourceSettingType.StringList. Unlike the optioned variant,
 * it derives directly from DataSourceSettingMetadataViewModel and adds nothing of its own.
 */
using System;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class StringListDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public StringListDataSourceSettingMetadataViewModel(IStringListDataSourceSettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.StringList;
    }
}
