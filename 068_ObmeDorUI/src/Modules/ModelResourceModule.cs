/*
 * Registers model-resource services with the container in two phases: Load adds the delete handler
 * and a decorated processing rule set, and ConfigureForView adds what a model resource view
 * resolves. Most view registrations are lambdas run at resolve time, so each service is built from
 * others resolved then.
 */
using GarmeFen.Core.Resources;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Rules;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using ObmeDor.UI.Validation.Model;
using Pelvazo.Primitives;
using Pelvazo.Reflection;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
	public class ModelResourceModule : Module, IViewModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.RegisterType<ModelResourceDeleteHandler>().As<IResourceDeleteHandler<ModelResource>>();
			
			builder.RegisterDecorated<IModelProcessingRuleSet>(typeof(ModelProcessingRuleSet), typeof(ModelResourceProcessingRuleSet))
				.As<IModelProcessingRuleSet>();
				
		}

		public void ConfigureForView(ContainerBuilder builder)
		{
			builder.RegisterType<ModelResourceView>().As<IResourceViewInfo>();
			builder.RegisterResourceRuleSet<SwitchingModelRuleSet>();
			builder.RegisterType<ModelBackgroundValidationModule>().As<IBackgroundValidationModule>();
			builder.RegisterModule<ModellerSessionModule>();
			builder.RegisterModule<ModelModule>();
			builder.RegisterType<FromModelDataSourceResourceProvider>().As<IDataSourceResourceProvider>();
			// The data source resource comes from whichever IDataSourceResourceProvider is
			// registered (here FromModelDataSourceResourceProvider), under both its concrete type
			// and interface, and with the default lifetime the provider is asked on every resolve.
			builder.Register(c => c.Resolve<IDataSourceResourceProvider>().DataSourceResource).As<DataSourceResource>()
				.As<IDataSourceResource>();
			// Hydrate builds the configured data source from the resource registered just above
			// plus any additional sources, so those registrations must resolve first.
			builder.Register(c => c.Resolve<IDataSourceHydrater>().Hydrate(c.Resolve<IDataSourceResource>(), c.Resolve<IAdditionalDataSourcesProvider>()))
				.As<IConfiguredDataSource>();
			// One provider built by the factory answers both the mutable and the read-only
			// parameter interfaces.
			builder.Register(c => c.Resolve<SwitchingModelParameterProviderFactory>().CreateParameterProvider()).As<IMutableParameterProvider>()
				.As<IParameterProvider>();
			
			// Both registrations forward to whatever ModelResource registration the container
			// holds, so the model resource and its provider wrap the same resource whenever that
			// registration shares instances.
			builder.Register(c => c.Resolve<ModelResource>()).As<IModelResource>();
			builder.Register(c => new ModelResourceModelResourceProvider(c.Resolve<ModelResource>())).As<IModelResourceProvider>();

			builder.RegisterType<ModelRelationshipsViewModelFactory>().As<IRelationshipsViewModelFactory>();
			builder.RegisterType<ModelViewModel>().As<IModelViewModel>();
		}
	}
}
