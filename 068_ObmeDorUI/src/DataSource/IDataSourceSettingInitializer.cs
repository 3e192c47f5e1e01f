/*
 * Declares a void initialization step for one setting's metadata.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.DataSource;

public interface IDataSourceSettingInitializer
{
    void Initialize(IDataSourceSettingMetadata settingMetadata);
}
