/*
 * Registers the modeller's services with the container in one Load call. Most are plain
 * type-to-interface mappings with the default lifetime, while the repository, the model resource,
 * the model server provider and the server-aware SQL and name generators get one instance per
 * lifetime scope, so every consumer in a scope shares them. A few lambda registrations derive
 * values from other services at resolve time. The job-progress event stream, the package paths and
 * the GraphQL executer and data-loader accessor are single instances shared across the whole
 * container.
 */
using System;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders.StepUpdaters;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.DomainModel.Validation.ModelServers;
using ObmeDor.Core.DomainModel.Validation.Pipeline;
using ObmeDor.Core.Security;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.CubeModelBuilders;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.NuGet.PackageManagement;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.ClientMessaging;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using IModelServerProvider = ObmeDor.UI.Helper.IModelServerProvider; // GarmeFen.Core.Resources.DataSources holds another of that name; ModelServerProvider and its callers use this one
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Loader;
using ObmeDor.UI.ModelSecurity;
using ObmeDor.UI.ModelSecurity.RoleMember;
using ObmeDor.UI.ModelServers;
using ObmeDor.UI.ModelServers.Processing;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Models.Preview;
using ObmeDor.UI.Modules;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using ObmeDor.UI.Security;
using ObmeDor.UI.Validation.Model;
using ObmeDor.UI.Validation.ModelServer;
using ObmeDor.UICommon.Commands;
using ObmeDor.UICommon.Validation;
using ObmeDor.UICore;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Models.DataSource;

namespace ObmeDor.UI.Modules
{
	public class ModellerModule : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.RegisterType<ChangeDetectingModifiedPipelinesProvider>().As<IChangeDetectingModifiedPipelinesProvider>();
			builder.RegisterType<MicrosoftModelServerFactory>().As<IModelServerFactory>();
			builder.RegisterType<NewOrganizationMicrosoftModelServerFactory>().As<INewOrganizationDataServerFactory>();
			builder.RegisterType<ValidationRunner>().As<IValidationRunner>();
			builder.RegisterType<ValidationMessageProvider>().As<IValidationMessageProvider>();
			builder.RegisterType<ModelRoleDimensionPermissionNamedSetFilterResolver>().As<IModelRoleDimensionPermissionNamedSetFilterResolver>();
			builder.RegisterType<ModelSecurityFactory>().As<IModelSecurityFactory>();
			builder.RegisterType<ODataModelSecurityFactory>().As<IODataModelSecurityFactory>();
			builder.RegisterType<DimensionBrowserModulesProvider>().As<IDimensionBrowserModulesProvider>();
			builder.RegisterType<ThreadWebContext>().As<IThreadWebContext>();
			builder.RegisterType<TimedModelProcessWorkItemProcessor>().As<IWorkItemProcessor<ModelProcessWorkItem>>();
			builder.RegisterType<ModelProcessWorkItemModule>().As<IWorkItemModule<ModelProcessWorkItem>>();
			builder.RegisterType<ModellerResourceViewScopedBackgroundRunner>().As<IModellerViewScopedBackgroundRunner>();
			builder.RegisterType<DataSourceReferenceStateFactory>().As<IDataSourceReferenceStateFactory>();
			// Pipeline references are shared within a lifetime scope; PipelineModule passes this
			// factory to the pipeline hydrater, so pipelines hydrated in one scope draw on one
			// factory.
			builder.RegisterType<PipelineReferenceFactory>().As<IPipelineReferenceFactory>().InstancePerLifetimeScope();
			builder.RegisterType<DataSourceReferenceFactory>().As<IDataSourceReferenceFactory>();
			builder.RegisterType<MutableProcessScriptReferenceFactory>().As<IMutableProcessScriptReferenceFactory>();
			// One event object for the whole container acts as both the bus listener and the
			// observable, so job-progress request events handed to the listener reach every
			// subscriber, whatever scope it was resolved in.
			builder.RegisterType<ObservableEvent<IFullJobProgressRequestEvent>>()
				.As<IBusEventListener<IFullJobProgressRequestEvent>>()
				.As<IObservable<IFullJobProgressRequestEvent>>()
				.SingleInstance();
			// The messenger answers both the client messenger and the broadcast-event listener
			// interfaces, but with the default lifetime each resolve of either interface gets a
			// separate instance.
			builder.RegisterType<SignalRClientMessenger>().As<IClientMessenger>().As<IBusEventListener<ISignalRBroadcastEvent>>();
			// Within a scope, IRepository and IResourceResolver resolve to the same Repository
			// object, so both names share one instance and whatever state it holds.
			builder.RegisterType<Repository>().As<IRepository>().As<IResourceResolver>().InstancePerLifetimeScope();
			builder.RegisterType<ModellerTimedActivityLoggerFactory>().As<IModellerTimedActivityLoggerFactory>();
			builder.RegisterType<ModelResourceProvider>().As<IModelResourceProvider>();
			// The null factory returns each job unchanged, so process script jobs resolved here
			// carry no activity logging wrapper.
			builder.RegisterType<NullActivityLoggingProcessScriptJobFactory>().As<IActivityLoggingProcessScriptJobFactory>();
			builder.RegisterType<AddDimensionsJobRunner>().As<IAddDimensionsJobRunner>();

			// Open generic registrations: each closed full-refresh or merge-refresh job interface
			// resolves to the job type closed over the same type argument.
			builder.RegisterGeneric(typeof(FullRefreshDataSourcePipelinesJob<>)).As(typeof(IFullRefreshDataSourcePipelinesJob<>));
			builder.RegisterGeneric(typeof(MergeRefreshDataSourcePipelinesJob<>)).As(typeof(IMergeRefreshDataSourcePipelinesJob<>));

			// Process options are read from the read-only model on every resolve, so resolving
			// ModelProcessOptions needs an IReadOnlyModel that can be resolved in the same scope.
			builder.Register(c => c.Resolve<IReadOnlyModel>().ModelProcessOptions).As<ModelProcessOptions>();
			// FindModelResource runs once per lifetime scope and its result is shared under all
			// four interfaces, so IResource in a modeller scope is this model resource.
			builder.Register(c => c.Resolve<IModelResourceProvider>().FindModelResource())
				.As<IModelResource>()
				.As<IModelResourceBase>()
				.As<IResource>()
				.InstancePerLifetimeScope();
			builder.RegisterType<ModelConnectionProvider>().As<IModelConnectionProvider>()
				.InstancePerLifetimeScope();
			builder.RegisterType<ModelSubResourcePropertiesProvider>().As<IModelSubResourcePropertiesProvider>();
			builder.RegisterType<UnpublishedValidatedSolutionFolderWithErrorsProvider>().As<IValidatedSolutionFolderWithErrorsProvider>();

			// The server provider and the server-aware name checker, cube identifier, data type
			// name and SQL generators below are each kept once per lifetime scope, so consumers
			// within a scope see the same instances.
			builder.RegisterType<ModelServerProvider>().As<IModelServerProvider>().InstancePerLifetimeScope();
			builder.RegisterType<ModelWarehouseServerProvider>().As<IWarehouseServerProvider>();
			builder.RegisterType<ModelWarehouseConnectionProvider>().As<IWarehouseConnectionProvider>();
			builder.RegisterType<ModelServerAwareNameCheckerFactory>().As<IModelNameCheckerFactory>().InstancePerLifetimeScope();
			builder.RegisterType<ModelServerAwareCubeIdentifiersGenerator>().As<ICubeIdentifiersGenerator>().InstancePerLifetimeScope();
			builder.RegisterType<ModelServerAwareDataTypeNameGenerator>().As<IDataTypeNameGenerator>().InstancePerLifetimeScope();
			// A single generator per scope answers all three SQL generator interfaces.
			builder.RegisterType<ModelServerAwareWarehouseQuerySqlGenerator>().As<IQuerySqlGenerator>().As<IConstraintSqlGenerator>()
				.As<IIdentifierSqlGenerator>().InstancePerLifetimeScope();
			builder.RegisterType<ModelCubeServerProvider>().As<ICubeServerProvider>();
			builder.RegisterType<CubeCompositeKeyCapabilitiesProvider>().As<ICubeCompositeKeyCapabilitiesProvider>();
			builder.RegisterType<WarehouseServerRuleSet>().As<IWarehouseServerRuleSet>();
			builder.RegisterType<CubeConnectionProvider>().As<ICubeConnectionProvider>();
			builder.RegisterType<CubeProcessorFactory>().As<ICubeProcessorFactory>().InstancePerLifetimeScope();
			builder.RegisterType<CubeNeedsRepublishingJudge>().As<ICubeNeedsRepublishingJudge>().InstancePerLifetimeScope();
			builder.RegisterType<PipelineWarehouseViewsBuilder>().As<IPipelineWarehouseViewsBuilder>().InstancePerLifetimeScope();
			builder.RegisterType<PipelineModulesProvider>().As<IPipelineModulesProvider>().InstancePerLifetimeScope();
			builder.RegisterType<RoleCubeObjectsProvider>().As<IRoleCubeObjectsProvider>();
			builder.RegisterType<RefreshSchemaJobFactory>().As<IRefreshSchemaJobFactory>();
			builder.RegisterType<ProviderIdsProvider>().As<IProviderIdsProvider>();
			builder.RegisterType<CubeDimensionsProvider>().As<ICubeDimensionsProvider>();
			builder.RegisterType<ModelCubeDimensionsProvider>().As<IModelCubeDimensionsProvider>().InstancePerLifetimeScope();
			builder.RegisterType<ModuleNamesProvider>().As<IModuleNamesProvider>();
			builder.RegisterType<ModelRolesProvider>().As<IModelRolesProvider>();
			builder.RegisterType<PipelinePreviewErrorMessageProvider>().As<IPreviewErrorMessageProvider>();
			builder.RegisterType<ErrorCatchingLoaderPreviewGenerator>().As<ILoaderPreviewGenerator>();
			// Callers asking for IDataSourcePreviewGenerator, like those asking for
			// ILoaderPreviewGenerator, get the error-catching type; the plain
			// DataSourcePreviewGenerator is registered here only as
			// IUnsafeDataSourcePreviewGenerator.
			builder.RegisterType<DataSourcePreviewGenerator>().As<IUnsafeDataSourcePreviewGenerator>();
			builder.RegisterType<ErrorCatchingDataSourcePreviewGenerator>().As<IDataSourcePreviewGenerator>();
			builder.RegisterType<DefaultDataSourceTablesViewModelFilter>().As<IDataSourceTablesViewModelFilter>();
			builder.RegisterType<SettingsPropertySetter>().As<ISettingsPropertySetter>();
			builder.RegisterType<JobStateMessenger>().As<IJobStateMessenger>();
			// Both paths are read from ISitePaths on first resolve and kept as container-wide
			// singletons, so later changes to the site paths are not picked up.
			builder.Register(c => new PackagesPath(c.Resolve<ISitePaths>().Packages)).SingleInstance();
			builder.Register(c => new PackageVerificationDirectory(c.Resolve<ISitePaths>().PackageValidation)).SingleInstance();
			// Keyed by the ModelResource type: resolving IResourceClearSensitiveInfoHandler with
			// typeof(ModelResource) as the key yields this proxy.
			builder.RegisterType<ResourceClearSensitiveInfoHandlerProxy<ModelResource>>().Keyed<IResourceClearSensitiveInfoHandler>(typeof(ModelResource));

			builder.RegisterType<ReadOnlySolutionAccess>().As<ISolutionContentAccess>();

			// GraphQLController's executer and its listener: the data-loader listener dispatches the loaders the graph
			// types queue (PipelineGraphType's hydrated pipelines) through the one context accessor they share.
			builder.Register(c => new global::GraphQL.DocumentExecuter()).As<global::GraphQL.IDocumentExecuter>().SingleInstance();
			// The listener has the default lifetime and is rebuilt per resolve, but every listener
			// gets the same accessor instance.
			builder.RegisterType<global::GraphQL.DataLoader.DataLoaderContextAccessor>().As<global::GraphQL.DataLoader.IDataLoaderContextAccessor>().SingleInstance();
			builder.RegisterType<global::GraphQL.DataLoader.DataLoaderDocumentListener>().As<global::GraphQL.Execution.IDocumentExecutionListener>();
			// BIAppSchema sets itself up in its constructor: no schema configurations (GraphQL asks its service provider for them).
			builder.RegisterInstance(new global::GraphQL.DI.IConfigureSchema[0]).As<IEnumerable<global::GraphQL.DI.IConfigureSchema>>();
			
		}
	}
}
