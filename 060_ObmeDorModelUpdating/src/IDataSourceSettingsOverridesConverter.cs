/*
 * Converts setting overrides one way only, into the Pelvazo DTO setting collection used for
 * serialization.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public interface IDataSourceSettingsOverridesConverter
    {
        Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection ToSerializationModel(IDataSourceSettingOverrides settings);
    }
}
