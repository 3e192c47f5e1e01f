/*
 * Turns a stored loader state into a live loader object. It picks the loader class from the kind
 * of state and hands each loader only the collaborators that kind needs. The services arrive once
 * through the constructor and are shared by every loader built. The pipeline and data source
 * reference factories are instead passed on each call, so they can differ between hydrations.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.Date;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Autofac keeps one instance for the whole container, so any state held by the injected
    /// services is shared across all hydrations.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILoaderHydrater) })]
    public class LoaderHydrater : ILoaderHydrater
    {
        private readonly IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider;
        private readonly ILoaderSystemColumnsProvider loaderSystemColumnsProvider;
        private readonly IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer;
        private readonly IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer;
        private readonly IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer;
        private readonly IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer;
        private readonly IDateSettingAnalyticsProvider dateSettingAnalyticsProvider;

        public LoaderHydrater(IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider, ILoaderSystemColumnsProvider loaderSystemColumnsProvider, IFromDateSettingsStagingSchemaTransformer fromDateSettingsStagingSchemaTransformer, IFromDataEntryStagingSchemaTransformer fromDataEntryStagingSchemaTransformer, IFromDataSourceTableStagingSchemaTransformer fromDataSourceTableStagingSchemaTransformer, IFromDataSourceQueryStagingSchemaTransformer fromDataSourceQueryStagingSchemaTransformer, IDateSettingAnalyticsProvider dateSettingAnalyticsProvider)
        {
            this.derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
            this.loaderSystemColumnsProvider = loaderSystemColumnsProvider;
            this.fromDateSettingsStagingSchemaTransformer = fromDateSettingsStagingSchemaTransformer;
            this.fromDataEntryStagingSchemaTransformer = fromDataEntryStagingSchemaTransformer;
            this.fromDataSourceTableStagingSchemaTransformer = fromDataSourceTableStagingSchemaTransformer;
            this.fromDataSourceQueryStagingSchemaTransformer = fromDataSourceQueryStagingSchemaTransformer;
            this.dateSettingAnalyticsProvider = dateSettingAnalyticsProvider;
        }

        // Match runs one lambda per loader kind. Table and query loaders get the data source
        // factory, the derived load settings and their own schema transformer. Date settings
        // loaders get the date analytics provider. Pipeline loaders get the pipeline factory and
        // the system columns provider. Warehouse query loaders get only the pipeline factory. Data
        // entry loaders need neither factory. A factory passed in is used only by the kinds listed
        // here.
        public ILoader Hydrate(ILoaderState state, IPipelineReferenceFactory pipelineReferenceFactory, IDataSourceReferenceFactory dataSourceReferenceFactory) => state.Match<ILoader>(
            dataSourceTableLoader: dataSourceTableLoader => new FromDataSourceTableLoader(
                dataSourceTableLoader,
                dataSourceReferenceFactory,
                derivedSourceLoadSettingsProvider,
                fromDataSourceTableStagingSchemaTransformer
            ),
            dataSourceQueryLoader: dataSourceQueryLoader => new FromDataSourceQueryLoader(dataSourceQueryLoader, dataSourceReferenceFactory, derivedSourceLoadSettingsProvider,
                fromDataSourceQueryStagingSchemaTransformer),
            dateSettingsLoader: dateSettingsLoader => new FromDateSettingsLoader(
                dateSettingsLoader,
                fromDateSettingsStagingSchemaTransformer,
                dateSettingAnalyticsProvider
            ),
            dataEntryLoader: dataEntryLoader => new FromDataEntryLoader(dataEntryLoader, fromDataEntryStagingSchemaTransformer),
            pipelineLoader: pipelineLoader => new FromPipelineLoader(pipelineLoader, pipelineReferenceFactory, loaderSystemColumnsProvider),
            warehouseQueryLoader: warehouseQueryLoader => new FromWarehouseQueryLoader(warehouseQueryLoader, pipelineReferenceFactory)
        );
    }
}
