/*
 * Wraps bool setting metadata for the view layer; the constructor hands everything to the base
 * class, and this type only reports its setting type as Bool.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    public class BoolDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
    {
        public BoolDataSourceSettingMetadataViewModel(IBoolDataSourceSettingMetadata dataSourceSetting,
                                                       IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting, disabledOnConditionConverter)
        {
        }

        public override DataSourceSettingType Type => DataSourceSettingType.Bool;
    }
}
