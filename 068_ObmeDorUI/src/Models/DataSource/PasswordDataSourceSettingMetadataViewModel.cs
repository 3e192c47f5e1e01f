/*
 * Reports a password setting as DataSourceSettingType.Password, passing the metadata and condition
 * converter to the base view model and adding nothing else.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Metadata.DisabledOn;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class PasswordDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public PasswordDataSourceSettingMetadataViewModel(
            IPasswordDataSourceSettingMetadata dataSourceSetting,
            IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Password;
    }
}
