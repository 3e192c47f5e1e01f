/*
 * Configures the model wizard view, where every service is derived from a ModelWizardResource in
 * the scope. Its data source and date pipeline resources, solution and model feed the deploy,
 * data-source and repository registrations. The validation rule set is picked by the wizard's
 * current page at the moment it is resolved, and is wrapped so it can be registered as the
 * resource rule set. Offline data sources are always refused in this view.
 */
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.UI.Commands;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata.Validation;
using ObmeDor.UI.Helper;
using ObmeDor.UI.ModelWizard.Validation;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.Validation;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Resources;
using ObmeDor.UI.DataSourceMetadata;

namespace ObmeDor.UI.Modules
{
    public class ModelWizardModule : IViewModule
    {
        public void ConfigureForView(ContainerBuilder builder)
        {
            builder.RegisterType<ModelWizardResourceView>().As<IResourceViewInfo>();

            // The factory runs when the wrapper is resolved, so the rule set reflects the page
            // current at that time rather than when the container was built.
            builder.Register(GetPageRuleSet).As<ModelWizardResourceRuleSetWrapper>();
            builder.RegisterResourceRuleSet<ModelWizardResourceRuleSetWrapper>();
            builder.RegisterType<ModelWizardBackgroundValidationModule>().As<IBackgroundValidationModule>();

            // The deploy module gets lambdas, not values, so solution, model and metadata are read
            // from the wizard resource only when that module resolves them.
            builder.RegisterModule(new DeploySolutionModule(c => c.Resolve<IModelWizardResource>().Solution,c => c.Resolve<IModelWizardResource>().ModelResource,c => c.Resolve<IModelWizardResource>().SolutionMetadata));
            builder.RegisterModule<ModellerSessionModule>();
            builder.RegisterModule<ModelModule>();

            builder.Register(c => c.Resolve<ModelWizardResource>()).As<IModelWizardResource>();
            // The data source and date pipeline resources are exposed by their own types, so
            // registrations that ask for DataSourceResource, such as the hydration below, get the
            // wizard's copy.
            builder.Register(c => c.Resolve<IModelWizardResource>().DataSourceResource).AsSelf();
            builder.Register(c => c.Resolve<IModelWizardResource>().DatePipelineResource).AsSelf();

            builder.Register(c => c.Resolve<IDataSourceHydrater>().Hydrate(c.Resolve<DataSourceResource>(),c.Resolve<IAdditionalDataSourcesProvider>())).As<IConfiguredDataSource>();

            // One repository is kept per lifetime scope, and it is returned for both IRepository
            // and IResourceResolver.
            builder.Register(GetRepository).As<IRepository>().As<IResourceResolver>().InstancePerLifetimeScope();
            builder.Register(c => c.Resolve<IConfiguredDataSource>().ProfileSettings).As<ProfileSettings>();
            
            builder.RegisterType<DataSourceProvider>().As<IDataSourceProvider>();

            builder.RegisterType<DataSourceSettingsMutator>().As<IDataSourceSettingsMutator>();
            // Replaces any offline allowance with a provider whose Allow always returns false.
            builder.RegisterType<DisallowOfflineDataSources>().As<IAllowOfflineDataSources>();
        }

        /// <summary>
        /// Chooses the repository by whether the wizard has a data source resource yet.
        /// </summary>
        private static IRepository GetRepository(IComponentContext context)
        {
            var dataSourceResource = context.Resolve<ModelWizardResource>().DataSourceResource;
            
            // With no data source resource, the plain Repository type is resolved; otherwise a
            // repository is created for that resource.
            return dataSourceResource == null 
                ? context.Resolve<Resources.Repository.Repository>()
                : context.Resolve<IRepositoryFactory>().CreateForResource(dataSourceResource);
        }
        
        /// <summary>
        /// Maps the wizard page to a rule set. For example, CurrentPage ModelCreation with
        /// ModelCreated false gives IModelCreationRuleSet, and once the model has been created it
        /// gives ModelInitializedRuleSet.
        /// </summary>
        private static ModelWizardResourceRuleSetWrapper GetPageRuleSet(IComponentContext context)
        {
            ModelWizardResource resource = context.Resolve<ModelWizardResource>();
            switch (resource.CurrentPage)
            {
                case ModelWizardPage.SourceConnection:
                {
                    // Once a connection status has been recorded, DataSourceConnectionRuleSet
                    // judges it; before that, the connection-testing rule set is used.
                    if (resource.DataSourceResource.Data.LastKnownConnectionStatus != null) 
                        return WrapRuleSet<DataSourceConnectionRuleSet>(context);
                    return WrapRuleSet<ModelWizardConnectionTestingRuleSet>(context);
                }
                case ModelWizardPage.SourceConfiguration:
                    return WrapRuleSet<DataSourceConfigurationSettingsRuleSet>(context);
                case ModelWizardPage.ModelCreation:
                {
                    if (!resource.ModelCreated)
                        return WrapRuleSet<ModelWizard.Validation.IModelCreationRuleSet>(context);
                    return WrapRuleSet<ModelWizard.Validation.ModelInitializedRuleSet>(context);
                }
                case ModelWizardPage.ModelConfiguration:
                    return WrapRuleSet<WizardModelConfigurationRuleSet>(context);
                case ModelWizardPage.TableSelection:
                    return WrapRuleSet<IDataSourceWithDependenciesRuleSet>(context);
                case ModelWizardPage.ConfigureCalendars:
                    return WrapRuleSet<WizardCalendarsRuleSet>(context);
                // Any page not listed validates against EmptyRuleSet.
                default:
                    return WrapRuleSet<EmptyRuleSet>(context);
            }
        }
        
        /// <summary>
        /// Resolves the chosen rule set type from the container and wraps it, so every page yields
        /// the same wrapper type.
        /// </summary>
        private static ModelWizardResourceRuleSetWrapper WrapRuleSet<TRuleSet>(IComponentContext context) where TRuleSet:IRuleSet
        {
            return new ModelWizardResourceRuleSetWrapper(context.Resolve<TRuleSet>());
        }

        private class DisallowOfflineDataSources : IAllowOfflineDataSources
        {
            public bool Allow()
            {
                return false;
            }
        }
    }
}
