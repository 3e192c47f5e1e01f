/*
 * Applies a data source setting as an overridable setting on the injected pipeline's loader. It
 * offers that target through IDataSourceSettingsMutator, so the setting commands can write there
 * instead of to the data source.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.Commands;

public class DataSourceLoaderOverridableSettingsMutator : IDataSourceSettingsMutator
{
    private readonly IPipeline<IFromDataSourceLoader> pipeline;

    public DataSourceLoaderOverridableSettingsMutator(IPipeline<IFromDataSourceLoader> pipeline)
    {
        this.pipeline = pipeline;
    }
    public void UpdateSetting(IDataSourceSetting setting)
    {
        pipeline.Loader.UpdateOverridableDataSourceSetting(setting);
    }
}
