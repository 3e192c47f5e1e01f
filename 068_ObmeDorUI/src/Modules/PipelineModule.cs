/*
 * Registers pipeline-resource services in two phases. Load takes the pipeline state from the
 * resolved PipelineResource's data and hydrates it into an IPipeline with the reference factories
 * and hydrater services, so an IPipeline can only be built where a PipelineResource resolves.
 * ConfigureForView pulls in the modeller-session and model modules, builds a repository for the
 * current pipeline resource, uses the read-only model for parameters, and registers the
 * relationship, measure-group and column-rename editors as decorated pairs.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.NuGet.PackageManagement;
using ObmeDor.UI.Commands;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Loader;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Resources.View;
using ObmeDor.UI.Validation;
using Pelvazo.NuGet.Signing;
using Pelvazo.Web.Core.Resources;

namespace ObmeDor.UI.Modules
{
	public class PipelineModule : Module, IViewModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.Register(c => c.Resolve<PipelineResource>().Data).As<IPipelineState>();
			// With the default lifetime every resolve hydrates a new IPipeline from the current
			// state; the reference factory passed in is the per-scope one from ModellerModule, so
			// pipelines hydrated in one scope share it.
			builder.Register(c => c.Resolve<IPipelineHydrater>()
					.Hydrate(
							c.Resolve<IPipelineState>(),
							c.Resolve<IPipelineReferenceFactory>(),
							c.Resolve<IDataSourceReferenceFactory>(),
							c.Resolve<IMutableProcessScriptReferenceFactory>(),
							c.Resolve<ICommonOutputStepTemplateReferenceHydrater>(),
							c.Resolve<IOptimizeForWarehouseReportingProvider>()))
				.As<IPipeline>();
			builder.RegisterType<FromDataSourceTableLoaderAnalyticsOverridesProvider>().As<IFromDataSourceTableLoaderAnalyticsOverridesProvider>();
			// Measure names are gathered by one provider per lifetime scope.
			builder.RegisterType<AllMeasureNamesProvider>().As<IAllMeasureNamesProvider>().InstancePerLifetimeScope();
			builder.RegisterType<PipelineReferenceStateFactory>().As<IPipelineReferenceStateFactory>();
		}

		public void ConfigureForView(ContainerBuilder builder)
		{
			builder.RegisterModule<ModellerSessionModule>();
			builder.RegisterModule<ModelModule>();
			builder.RegisterType<PipelineResourceView>().As<IResourceViewInfo>();
			builder.RegisterResourceRuleSet<IPipelineWithDependenciesRuleSet>();
			builder.RegisterType<DomainResourceBackgroundValidationModule<IPipelineState>>().As<IBackgroundValidationModule>();
			// One repository per lifetime scope, created for this pipeline resource, answers both
			// IRepository and IResourceResolver; where ModellerModule's Repository registration is
			// in the same container, Autofac by default uses whichever was registered last.
			builder.Register(c => c.Resolve<IRepositoryFactory>().CreateForResource(c.Resolve<PipelineResource>())
			).As<IRepository>().As<IResourceResolver>().InstancePerLifetimeScope();
			// Pipeline views get the read-only model as their parameter provider; unlike the model
			// view, no IMutableParameterProvider is registered here.
			builder.Register(c => c.Resolve<IReadOnlyModel>()).As<IParameterProvider>();

			builder.RegisterType<PipelineRelationshipsSummaryViewModelFactory>().As<IRelationshipsViewModelFactory>();
			builder.RegisterType<ModelSubResourceModelViewModel>().As<IModelViewModel>();

			// Each RegisterDecorated call pairs a base type with its EventRaising type under one
			// interface, for the relationship mutator, measure-group updater and column renamer.
			builder.RegisterDecorated<IPipelineRelationshipMutator>(typeof(PipelineRelationshipMutator), typeof(EventRaisingPipelineRelationshipMutator))
				.As<IPipelineRelationshipMutator>();
			builder.RegisterType<CalculationExpressionChangedNotifier>().As<ICalculationExpressionChangedNotifier>();
			builder.RegisterDecorated<IPipelineMeasureGroupUpdater>(typeof(PipelineMeasureGroupUpdater), typeof(EventRaisingPipelineMeasureGroupUpdater))
				.As<IPipelineMeasureGroupUpdater>();
			builder.RegisterDecorated<ISqlStatementColumnRenamer>(typeof(SqlStatementColumnRenamer), typeof(EventRaisingSqlStatementColumnRenamer))
				.As<ISqlStatementColumnRenamer>();
			builder.RegisterType<LoaderDataSourceTablesViewModelFilter>().As<IDataSourceTablesViewModelFilter>();
			builder.RegisterType<DataSourceLoaderOverridableSettingsMutator>().As<IDataSourceSettingsMutator>();
			builder.RegisterType<LoaderDataSourceProvider>().As<IDataSourceProvider>();
		}
	}
}
