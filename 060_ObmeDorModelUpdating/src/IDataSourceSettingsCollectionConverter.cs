/*
 * Converts a data source's setting collection to and from the Pelvazo DTO form used for
 * serialization, one method for each direction.
 */
using Pelvazo.DataSource.Api.Common.Dto;
using ObmeDor.Core.Source;
using DataSourceSettingCollection = Pelvazo.DataSource.Api.Common.Dto.DataSourceSettingCollection;

namespace ObmeDor.ModelUpdating
{
    public interface IDataSourceSettingsCollectionConverter
    {
        DataSourceSettingCollection ToSerializationModel(IDataSourceSettingCollection settings);
        IDataSourceSettingCollection FromSerializationModel(DataSourceSettingCollection settings);
    }
}
