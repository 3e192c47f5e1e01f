/*
 * Reports a plain string setting as DataSourceSettingType.String, and construction only forwards
 * the metadata and condition converter to the base view model.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class StringDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public StringDataSourceSettingMetadataViewModel(IStringDataSourceSettingMetadata dataSourceSetting, IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.String;
    }
}
