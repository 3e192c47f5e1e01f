/*
 * Registers the data-source services with the container in two stages. Load adds lookups,
 * source-table reading, rule sets, job and reference factories, a keyed clear-sensitive-info
 * handler and two providers wrapped in caching decorators. ConfigureForView adds the per-view
 * pieces: the view info, rule set and background validation, the session and model modules, and a
 * configured data source and repository. That view stage needs a DataSourceResource to be
 * resolvable in the scope, because the hydrated data source and the repository are both built from
 * it.
 */
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.UI.Commands;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.DataSourceMetadata.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;

using DataSourceSettingRuleSetAdapter = ObmeDor.UI.DataSourceMetadata.Validation.DataSourceSettingRuleSetAdapter; // 048 holds another of that name (an IRuleSet); this one is the IDataSourceSettingRuleSet
using IDataSourceSettingRuleSet = ObmeDor.Core.DomainModel.Validation.IDataSourceSettingRuleSet;

namespace ObmeDor.UI.Modules
{
    public class DataSourceModule : Module, IViewModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // DataSourceRelationshipsProvider is wrapped by
            // CachingDataSourceRelationshipsProvider, and the pair is kept per lifetime scope, so
            // the cache lasts as long as that scope.
            builder.RegisterDecorated<IDataSourceRelationshipsProvider>(typeof(DataSourceRelationshipsProvider),typeof(CachingDataSourceRelationshipsProvider)).As<IDataSourceRelationshipsProvider>().InstancePerLifetimeScope();
            builder.RegisterType<DataSourceLookupsProvider>().As<ISourceLookupsProvider>();
            builder.RegisterType<DataSourceSourceTablesReader>().As<IDataSourceSourceTablesReader>();
            builder.RegisterType<DataSourceConnectionSettingsRuleSet>().As<IDataSourceConnectionSettingsRuleSet>();
            builder.RegisterType<DataSourceMetadataFullRuleSet>().As<IDataSourceMetadataFullRuleSet>();
            builder.RegisterType<DataSourceSettingRuleSetAdapter>().As<IDataSourceSettingRuleSet>();

            // The same decorator pattern applies to labeled options, with one cached provider per
            // lifetime scope.
            builder.RegisterDecorated<IUnsafeLabeledOptionProvider>(typeof(UnsafeLabeledOptionProvider),typeof(CachingLabeledOptionProvider)).As<IUnsafeLabeledOptionProvider>().InstancePerLifetimeScope();

            builder.RegisterType<RefreshDataSourceTablesJobFactory>().As<IRefreshDataSourceTablesJobFactory>();
            builder.RegisterType<DataSourceReferenceFactory>().As<IDataSourceReferenceFactory>();

            // The handler is keyed by the DataSourceResource type, so a lookup by that resource
            // type finds this proxy.
            builder.RegisterType<ResourceClearSensitiveInfoHandlerProxy<DataSourceResource>>().Keyed<IResourceClearSensitiveInfoHandler>(typeof(DataSourceResource));
            builder.RegisterType<AdditionalDataSourcesProvider>().As<IAdditionalDataSourcesProvider>();
        }
        
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<DataSourceResourceView>().As<IResourceViewInfo>();
            builder.RegisterResourceRuleSet<IDataSourceWithDependenciesRuleSet>();
            builder.RegisterType<DomainResourceBackgroundValidationModule<IDataSourceState>>().As<IBackgroundValidationModule>();

            builder.RegisterModule<ModellerSessionModule>();
            builder.RegisterModule<ModelModule>();

            // The resource is hydrated together with any additional data sources, and the result
            // is exposed under three interfaces: mutable parameters, read-only parameters and the
            // configured data source.
            builder.Register(c => c.Resolve<IDataSourceHydrater>().Hydrate(c.Resolve<DataSourceResource>(),c.Resolve<IAdditionalDataSourcesProvider>())).As<IMutableParameterProvider>().As<IParameterProvider>().As<IConfiguredDataSource>();

            // ProfileSettings is read from whichever IConfiguredDataSource the container supplies,
            // so it follows the hydrated resource.
            builder.Register(c => c.Resolve<IConfiguredDataSource>().ProfileSettings).As<ProfileSettings>();

            // Within one lifetime scope, IRepository and IResourceResolver give the same
            // repository, created for this view's DataSourceResource.
            builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(c.Resolve<DataSourceResource>())).As<IRepository>().As<IResourceResolver>().InstancePerLifetimeScope();
            builder.RegisterType<ModelSubResourceModelViewModel>().As<IModelViewModel>();

            builder.RegisterType<DataSourceProvider>().As<IDataSourceProvider>();
            builder.RegisterType<DataSourceSettingsMutator>().As<IDataSourceSettingsMutator>();
        }
    }
}
