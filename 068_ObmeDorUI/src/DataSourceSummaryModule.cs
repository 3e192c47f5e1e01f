/*
 * Sets up a summary container for a data source or a published data source. Both overloads pass
 * the item to one shared helper, which registers the item as a Resource and registers an
 * IConfiguredDataSource that is built from it.
 */
using Pelvazo.DependencyInjection;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI
{
    public class DataSourceSummaryModule : 
        ISummaryModule<DataSourceResource>,
        ISummaryModule<PublishedDataSourceResource>
    {
        public void Configure(ContainerBuilder builder, DataSourceResource item)
        {
            ConfigureDataSource(builder, item);
        }

        public void Configure(ContainerBuilder builder, PublishedDataSourceResource item)
        {
            ConfigureDataSource(builder, item);
        }

        private static void ConfigureDataSource(ContainerBuilder builder, IDataSourceResource item)
        {
            builder.RegisterInstance(item).As<Resource>();
            // The lambda runs at resolve time, so the hydrater and the additional-sources provider
            // come from the container that resolves IConfiguredDataSource, not from this builder.
            builder
                .Register(b => b
                    .Resolve<IDataSourceHydrater>().Hydrate(item,
                        b.Resolve<IAdditionalDataSourcesProvider>()))
                .As<IConfiguredDataSource>();
        }
    }
}
