/*
 * Applies a data source setting directly to the configured data source, rather than to a pipeline
 * loader's overridable settings.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Commands;

public class DataSourceSettingsMutator : IDataSourceSettingsMutator
{
    private readonly IConfiguredDataSource dataSource;

    public DataSourceSettingsMutator(IConfiguredDataSource dataSource)
    {
        this.dataSource = dataSource;
    }

    public void UpdateSetting(IDataSourceSetting setting)
    {
        dataSource.UpdateSetting(setting);
    }
}
