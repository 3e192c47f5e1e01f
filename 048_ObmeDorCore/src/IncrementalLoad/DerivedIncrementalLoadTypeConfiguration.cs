/*
 * Works out the default and quick incremental load types for a pipeline from its loader. The
 * loader's Match chooses one handler per loader kind. The first two handlers share
 * GetDerivedIncrementalLoadTypeFromLoader, which uses the loader's own configured warehouse
 * settings when override is set and otherwise the resolved data source's settings. The other four
 * kinds supply both types directly. The attribute registers one shared instance under the
 * interface.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.IncrementalLoad
{
    [SingleInstance(As = new[] { typeof(IDerivedIncrementalLoadTypeConfiguration)})]
    public class DerivedIncrementalLoadTypeConfiguration : IDerivedIncrementalLoadTypeConfiguration
    {
        public IncrementalLoadTypeConfiguration Get(DomainModel.Pipelines.IPipeline pipeline)
        {
            // The handlers are positional, so their order must follow the parameter order of the
            // loader's Match.
            return pipeline.Loader.Match(
                GetDerivedIncrementalLoadTypeFromLoader,
                GetDerivedIncrementalLoadTypeFromLoader,
                dateSettingsLoader => new IncrementalLoadTypeConfiguration(dateSettingsLoader.DefaultIncrementalType, dateSettingsLoader.QuickIncrementalType),
                dataEntryLoader => new IncrementalLoadTypeConfiguration(dataEntryLoader.DefaultIncrementalType, dataEntryLoader.QuickIncrementalType),
                fromPipelineLoader => new IncrementalLoadTypeConfiguration(fromPipelineLoader.DefaultIncrementalType, fromPipelineLoader.QuickIncrementalType),
                fromWarehouseQueryLoader => new IncrementalLoadTypeConfiguration(fromWarehouseQueryLoader.DefaultIncrementalType, fromWarehouseQueryLoader.QuickIncrementalType));
        }

        private static IncrementalLoadTypeConfiguration GetDerivedIncrementalLoadTypeFromLoader(DomainModel.Pipelines.Loaders.IFromDataSourceLoader loader)
        {
            // When override is set, the data source is never resolved and its settings are
            // ignored.
            if (loader.OverrideWarehouseIncrementalSettings)
            {
                return new IncrementalLoadTypeConfiguration(loader.ConfiguredWarehouseIncrementalSettings.DefaultIncrementalType,
                    loader.ConfiguredWarehouseIncrementalSettings.QuickIncrementalType);
            }
            
            // Resolve runs only on this path, where the data source supplies both the default and
            // the quick type.
            var ds = loader.DataSource.Resolve();
            return new IncrementalLoadTypeConfiguration(ds.DefaultIncrementalType, ds.QuickIncrementalType);
        }
    }
}
