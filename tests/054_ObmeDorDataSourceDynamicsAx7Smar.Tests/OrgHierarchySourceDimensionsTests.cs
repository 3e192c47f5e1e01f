/*
 * Runs the source-dimension features end to end in an Autofac container built from the product
 * assemblies and modeller modules, plus a data source, model and message sender of its own. The
 * data source client reaches an in-memory data source process over a RouterFixture WAMP router.
 * That process registers the org hierarchies and AX 7 dimensions proxies as callees, so controller
 * reads travel the connection path to these proxy objects. The tests list dimensions, check
 * caching and refresh, run the add job for an org hierarchy, and list an AX 6 source's
 * hierarchies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.DataSource.Proxy;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Source;
using ObmeDor.CubeModelBuilders;
using ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.FinancialDimensionsUI.Controllers;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Modules;
using ObmeDor.UICore;
using GarmeFen.Core.Resources;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.VirtualTables;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Api.Realms;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Tests;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using Serilog.Core;
using WampSharp.V2;
using WampSharp.V2.Core.Contracts;
using Xunit;
using ApiDto = Pelvazo.DataSource.Api.Common.Dto;
using AxDto = Pelvazo.DataSource.DynamicsAx.Api.Dto;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Tests;

/// <summary>
/// The AX source-dimension panels as the modeller's container joins them for a data source; the container's data
/// source client reaches, over the portal's router, a data source process that answers the AX org hierarchies and
/// dimensions proxies.
/// </summary>
public sealed class OrgHierarchySourceDimensionsTests : IDisposable
{
    /// <summary>
    /// The package id is the only thing the last test changes to run the same setup for AX 6.
    /// </summary>
    private readonly IConfiguredDataSource ax7 = DataSource("Pelvazo.DataSource.DynamicsAx7");
    /// <summary>
    /// Kept as a Mock so the tests can count GetOrgHierarchies calls.
    /// </summary>
    private readonly Mock<IDynamicsAxOrgHierarchiesProxy> hierarchies = new();
    /// <summary>
    /// Any settings get one Project dimension on the financial tag table.
    /// </summary>
    private readonly IDynamicsAx7DimensionsProxy dimensions = Mock.Of<IDynamicsAx7DimensionsProxy>(p => p.GetDimensions(It.IsAny<ApiDto.DataSourceSettingCollection>(), It.IsAny<CancellationToken>())
        == Task.FromResult<IEnumerable<AxDto.DynamicsAx7Dimension>>(new[] { new AxDto.DynamicsAx7Dimension(5637144580, "Project", DynamicsAxDimensionFinancialTagTable.TableName, "Project_Value") }));
    /// <summary>
    /// DataSourceRealms.IsDataSourceRealm is given to the router's token provider; the in-memory
    /// process joins a realm built by DataSourceRealms.DataSourceRealm.
    /// </summary>
    private readonly RouterFixture router = new(new RouterFixture.TokenProvider(DataSourceRealms.IsDataSourceRealm));
    /// <summary>
    /// Registered as IModel, IReadOnlyModel and IReadOnlyDatabaseOwner, so AddPipeline can be
    /// verified.
    /// </summary>
    private readonly Mock<IModel> model = new();

    public OrgHierarchySourceDimensionsTests()
    {
        // Two hierarchies returned in id order; the listing is expected to sort them by name, so
        // Cost centres comes before Sales regions.
        hierarchies.Setup(p => p.GetOrgHierarchies(It.IsAny<ApiDto.DataSourceSettingCollection>(), It.IsAny<CancellationToken>())).ReturnsAsync(new[]
        {
            new AxDto.DynamicsAxOrgHierarchy(5637144576, "Sales regions", AxDto.OrganizationType.BusinessUnit),
            new AxDto.DynamicsAxOrgHierarchy(5637144577, "Cost centres", AxDto.OrganizationType.CostCenter),
        });
        // The model starts with no pipelines.
        model.Setup(m => m.AllPipelines).Returns(new IPipeline[0]);
    }

    /// <summary>
    /// xUnit makes a new class instance per test and disposes it afterwards, so each test gets a
    /// fresh router.
    /// </summary>
    public void Dispose() => router.Dispose();

    [Fact]
    public async Task The_ax7_panel_lists_the_sources_org_hierarchies_and_financial_dimensions_and_a_refresh_reads_them_again()
    {
        // Controllers are resolved from a lifetime scope that is disposed at the end of the test.
        using var scope = Container(ax7).BeginLifetimeScope();
        var panel = scope.Resolve<SourceDimensionsController>();

        var listed = await Listed(panel, SourceDimensionType.OrgHierarchy);
        // Ids are the org hierarchy record ids as text, listed in name order.
        Assert.Equal(new[] { ("5637144577", "Cost centres"), ("5637144576", "Sales regions") }, listed.Select(d => (d.Id, d.Name)));
        Assert.Equal(new[] { "Project" }, (await Listed(panel, SourceDimensionType.Financial)).Select(d => d.Name));
        // A second org hierarchy listing must not reach the proxy again. The financial listing in
        // between does not affect the count.
        await Listed(panel, SourceDimensionType.OrgHierarchy);
        hierarchies.Verify(p => p.GetOrgHierarchies(It.IsAny<ApiDto.DataSourceSettingCollection>(), It.IsAny<CancellationToken>()), Times.Once);

        // Refreshing the org hierarchy type makes the next listing read from the proxy again,
        // giving two calls in total.
        scope.Resolve<RefreshSourceDimensionsController>().RefreshSourceDimensions(SourceDimensionType.OrgHierarchy);
        await Listed(panel, SourceDimensionType.OrgHierarchy);

        hierarchies.Verify(p => p.GetOrgHierarchies(It.IsAny<ApiDto.DataSourceSettingCollection>(), It.IsAny<CancellationToken>()), Times.Exactly(2));
    }

    [Fact]
    public async Task Adding_an_ax7_org_hierarchy_creates_the_org_hierarchies_pipeline_with_its_key_and_current_flag()
    {
        // The step holds real calculation settings, so the calculations the job adds can be read
        // back.
        var step = Mock.Of<IStepState>(s => s.CalculationTransformSettings == new CalculationTransformSettings());
        // The created pipeline exposes this one step through its state.
        var created = Mock.Of<IPipeline<IFromDataSourceTableLoader>>(p => p.State.Steps == new[] { step });
        // The factory returns the created pipeline only for the AX 7 data source and the org
        // hierarchies table id.
        var pipelines = Mock.Of<IOldPipelineFactory>(f => f.CreateSourcePipeline(It.IsAny<IReadOnlyModel>(), ax7, DynamicsAxOrgHierarchiesTable.TableId, It.IsAny<CancellationToken>())
            == Task.FromResult(created));
        // The model holds every supporting pipeline but the org hierarchies one.
        var search = Mock.Of<IModelPipelineSearch>(s => s.FindExistingPipelines(ax7, It.Is<VirtualTableId>(t => t != DynamicsAxOrgHierarchiesTable.TableId)) == new[] { Mock.Of<IPipeline>() }
            && s.FindExistingPipelines(ax7, DynamicsAxOrgHierarchiesTable.TableId) == new IPipeline[0]);
        // These registrations run after all defaults in Container, and Autofac resolves the last
        // registration for a service, so these factory and search instances are the ones used.
        using var scope = Container(ax7, b =>
        {
            b.RegisterInstance(pipelines).As<IOldPipelineFactory>();
            b.RegisterInstance(search).As<IModelPipelineSearch>();
        }).BeginLifetimeScope();

        // Asks to add the hierarchy with record id 5637144576; the add job is taken from the
        // validating provider's result.
        var job = scope.Resolve<IValidatingSourceDimensionsProvider>()
            .CreateAddDimensionsJob(ax7, new[] { "5637144576" }, SourceDimensionType.OrgHierarchy).AddDimensionsJob;
        // Running the model initialization job creates the pipelines the model lacks.
        await job.ModelInitializationJob.RunAsync(Logger.None, CancellationToken.None);

        // Exactly one create job is expected: the search reports only the org hierarchies table as
        // having no pipeline.
        var createJob = Assert.Single(((ModelInitializationJob)job.ModelInitializationJob).CreatePipelineJobs);
        Assert.Equal(DynamicsAxOrgHierarchiesTable.TableId, createJob.TableId);
        Assert.Same(created, createJob.Pipeline);
        // The created pipeline is added to the model.
        model.Verify(m => m.AddPipeline(created));
        // The job adds two SQL expression calculations to the created step: Key first, then
        // IsCurrent, with the expressions DynamicsAxOrgHierarchiesPipeline defines.
        var calculations = step.CalculationTransformSettings.ColumnSettings.Cast<SqlExpressionCalculationSettings>();
        Assert.Equal(new[] { ("Key", DynamicsAxOrgHierarchiesPipeline.KeyExpression), ("IsCurrent", DynamicsAxOrgHierarchiesPipeline.IsCurrentExpression) },
            calculations.Select(c => ((string)c.Name.Display, c.Expression)));
    }

    [Fact]
    public async Task The_ax6_source_dimensions_include_its_org_hierarchies()
    {
        // Only the package id differs from the AX 7 data source.
        var ax6 = DataSource("Pelvazo.DataSource.DynamicsAx6");
        using var scope = Container(ax6).BeginLifetimeScope();

        // The same proxy answers, so the same two names are listed in name order.
        var listed = await Listed(scope.Resolve<SourceDimensionsController>(), SourceDimensionType.OrgHierarchy);

        Assert.Equal(new[] { "Cost centres", "Sales regions" }, listed.Select(d => d.Name));
    }

    /// <summary>
    /// Reads the available dimensions of one type. An error result fails the assertion and shows
    /// its message; otherwise the dimension list is returned.
    /// </summary>
    private static async Task<IReadOnlyList<DimensionViewModel>> Listed(SourceDimensionsController panel, string type)
    {
        // Data holds either a result or an error view model.
        var result = (await panel.AvailableDimensions(type, CancellationToken.None)).Data;
        Assert.True(result is DimensionsResultViewModel, (result as DimensionsErrorResultViewModel)?.ErrorMessage);
        return ((DimensionsResultViewModel)result).Dimensions;
    }

    /// <summary>
    /// A data source with a new id, the given package id, empty settings at version 1.0 and no key
    /// generations.
    /// </summary>
    private static IConfiguredDataSource DataSource(string package) => Mock.Of<IConfiguredDataSource>(d =>
        d.Id == new DomainObjectId(Guid.NewGuid()) && d.PackageId == new DataSourcePackageId(package)
        && d.Settings == new DataSourceSettingCollection(new IDataSourceSetting[0], new Version(1, 0)) && d.KeyGenerations == new Dictionary<string, Guid>());

    // The portal's start (the product's attributed classes, default registrations and the modeller plug-in's modules)
    // with the AX connectors, and a data source view's own parts: its data source, model and message sender.
    private Pelvazo.DependencyInjection.IContainer Container(IConfiguredDataSource dataSource, Action<AutofacContainerBuilder> more = null)
    {
        // Registration order matters: defaults and modules come first, and the test's own
        // instances follow so they are the ones resolved.
        var builder = new AutofacContainerBuilder();
        var assemblies = new ProductAssemblies();
        // Attributed classes are scanned from exactly the assemblies ProductAssemblies lists.
        builder.RegisterAttributedClasses(assemblies.Assemblies.ToArray());
        builder.DefaultRegistrations(assemblies);
        builder.RegisterMaybe();
        // Every module of the modeller plug-in is registered, as the product does at start.
        foreach (var module in new ModellerPlugin().Modules)
            builder.RegisterModule(module);
        // The data source given to each test is the one the controllers and jobs resolve.
        builder.RegisterInstance(dataSource).As<IConfiguredDataSource>();
        // One model instance serves three services, so an AddPipeline made through any of them is
        // seen by the verification.
        builder.RegisterInstance(model.Object).As<IModel>().As<IReadOnlyModel>().As<IReadOnlyDatabaseOwner>();
        builder.RegisterInstance(Mock.Of<IViewStateMessageSender>()).As<IViewStateMessageSender>();
        // The model's pipelines are referenced through the view's model resource and resource repository (the portal's database).
        builder.RegisterInstance(Mock.Of<ObmeDor.UI.Resources.Repository.IRepository>()).As<ObmeDor.UI.Resources.Repository.IRepository>();
        // FindModelResource returns a model resource, so code that asks for the view's model
        // resource gets an object.
        builder.RegisterInstance(Mock.Of<ObmeDor.UI.Helper.IModelResourceProvider>(p => p.FindModelResource() == Mock.Of<ObmeDor.UI.Resources.IModelResource>()))
            .As<ObmeDor.UI.Helper.IModelResourceProvider>();
        // Deriving a hierarchy's pipeline (not run here) names it against the model's cube server and references the model's pipelines and data sources (the portal's SSAS and licence).
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Factories.IFromPipelinePipelineFactory>()).As<ObmeDor.Core.DomainModel.Pipelines.Factories.IFromPipelinePipelineFactory>();
        // Pipeline references are made by this registered factory.
        builder.RegisterInstance(Mock.Of<IPipelineReferenceFactory>()).As<IPipelineReferenceFactory>();
        // Source pipelines are made over the model's data sources, which the portal hydrates with their licence usage.
        builder.RegisterInstance(Mock.Of<IOldPipelineFactory>()).As<IOldPipelineFactory>();
        // Refreshing the supporting pipelines' schemas and writing dimension SQL (not run here) work against the model's
        // warehouse and cube server.
        builder.RegisterInstance(Mock.Of<ObmeDor.UI.Helper.IModelServerProvider>()).As<ObmeDor.UI.Helper.IModelServerProvider>();
        // The schema refresh job factory is registered here so it resolves.
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Jobs.IRefreshPipelinesSchemasJobFactory>()).As<ObmeDor.Core.DomainModel.Pipelines.Jobs.IRefreshPipelinesSchemasJobFactory>();
        // The licence store is left unwritten (licence code): the portal's licensed features stand in unlicensed.
        builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()).As<GarmeFen.Licensing.ILicensedFeaturesProvider>();
        // The validation the add job runs first checks the data source against the portal's database; its rule sets stand in.
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Validation.DataSource.IDataSourceRuleSet>()).As<ObmeDor.Core.DomainModel.Validation.DataSource.IDataSourceRuleSet>();
        // Both rule sets are registered so the validating provider can be resolved.
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Validation.Model.IWarehouseUsageRuleSet>()).As<ObmeDor.Core.DomainModel.Validation.Model.IWarehouseUsageRuleSet>();
        // The view's background runner is registered here; the add job in this test is run
        // directly.
        builder.RegisterInstance(Mock.Of<IModellerViewScopedBackgroundRunner>()).As<IModellerViewScopedBackgroundRunner>();
        // The portal's router and its tokens; the data source process is started in memory on it, under the package
        // name no feed holds here.
        builder.RegisterInstance(router.Router).As<IInMemoryChannelFactory>();
        // The router address, with HasRouterUri true, is what the client uses to connect.
        builder.RegisterInstance(Mock.Of<Pelvazo.Web.Core.WebFarm.IRouterConnectionInfoProvider>(r => r.RouterUri == router.RouterUri && r.HasRouterUri)).As<Pelvazo.Web.Core.WebFarm.IRouterConnectionInfoProvider>();
        // The consumer token matches RouterFixture.ConsumerToken, so the client can join the
        // router.
        builder.RegisterInstance(Mock.Of<IWampRouterAuthenticationTokens>(t => t.DataSourceConsumer == RouterFixture.ConsumerToken)).As<IWampRouterAuthenticationTokens>();
        // Content culture is invariant, so names and text do not depend on the machine's culture.
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.Cultures.ICultureProvider>(c => c.ContentCulture == System.Globalization.CultureInfo.InvariantCulture)).As<GarmeFen.Core.Cultures.ICultureProvider>();
        // Any package id resolves to version 1.0.0 of the data source's own package.
        builder.RegisterInstance(Mock.Of<IDataSourcePackageNameProvider>(p => p.GetLatest(It.IsAny<DataSourcePackageId>(), It.IsAny<CancellationToken>())
            == Task.FromResult(new DataSourcePackageName(dataSource.PackageId, new global::NuGet.SemanticVersion("1.0.0"))))).As<IDataSourcePackageNameProvider>();
        // The portal's host parts the connection factory's web farm settings, OAuth token store and log-level proxy take.
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.BackgroundTasks.IServerNameChecker>()).As<GarmeFen.Core.BackgroundTasks.IServerNameChecker>();
        builder.RegisterInstance(Mock.Of<Pelvazo.ServiceBus.Api.IServiceBus>()).As<Pelvazo.ServiceBus.Api.IServiceBus>();
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>()).As<GarmeFen.Core.Logging.ILoggerControl>();
        builder.RegisterInstance(Mock.Of<Pelvazo.Cryptography.IKeyProvider>()).As<Pelvazo.Cryptography.IKeyProvider>();
        // NodaTime's real system clock is used.
        builder.RegisterInstance(NodaTime.SystemClock.Instance).As<NodaTime.IClock>();
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.Persistence.IDatabaseConfigurationStore>()).As<GarmeFen.Core.Persistence.IDatabaseConfigurationStore>();
        // Starting a data source process runs the in-memory process, which serves the two proxies
        // given here.
        builder.RegisterInstance(new InMemoryAxProcess(router, hierarchies.Object, dimensions)).As<IDataSourceProcessCreator>();
        // The portal's logger and its settings store (no database here).
        builder.RegisterInstance<Serilog.ILogger>(Logger.None).As<Serilog.ILogger>();
        // The settings store is registered so components that read system settings can be
        // resolved.
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.Settings.New.ISystemSettingsStore>()).As<GarmeFen.Core.Settings.New.ISystemSettingsStore>();
        // Test-specific registrations are applied last so they win over earlier ones.
        more?.Invoke(builder);
        return builder.Build();
    }

    // The data source process started in memory: it joins the realm it is given on the router and answers pings and
    // the AX org hierarchies and AX 7 dimensions proxies.
    private class InMemoryAxProcess : IDataSourceProcessCreator, IPingProxy
    {
        /// <summary>
        /// The router on which each started process opens its channel.
        /// </summary>
        private readonly RouterFixture router;
        /// <summary>
        /// Callee objects registered after the process itself.
        /// </summary>
        private readonly object[] proxies;

        /// <summary>
        /// Tuple deconstruction assigns both fields in one statement.
        /// </summary>
        public InMemoryAxProcess(RouterFixture router, params object[] proxies) => (this.router, this.proxies) = (router, proxies);

        /// <summary>
        /// Ping answers 0 at once, whatever time it is sent.
        /// </summary>
        public Task<long> Ping(long unixTime, CancellationToken cancellationToken) => Task.FromResult(0L);

        /// <summary>
        /// Opens a channel on the data source realm for the given realm id using the gateway token,
        /// then registers the callees. The other arguments are not used.
        /// </summary>
        public async Task<IAsyncDisposable> StartProcess(ObmeDor.UI.DataSource.IDataSourceProcessConnectionInfo connectionInfo, System.Globalization.CultureInfo processUICulture, Guid dataSourceRealmId,
            Guid dataSourceProcessId, CancellationToken cancellationToken)
        {
            var channel = router.Router.CreateChannel(DataSourceRealms.DataSourceRealm(dataSourceRealmId), RouterFixture.GatewayToken);
            await channel.Open().ConfigureAwait(false);
            // Prepend registers this object first, so its Ping is served along with the proxies.
            foreach (var proxy in proxies.Prepend(this))
                await channel.RealmProxy.Services.RegisterCallee(proxy, new CapabilityRegistrationInterceptor(new CalleeRegistrationInterceptor(new RegisterOptions()))).ConfigureAwait(false);
            // Disposing the returned handle closes the channel.
            return new Closing(channel);
        }

        private sealed class Closing : IAsyncDisposable
        {
            private readonly IWampChannel channel;
            public Closing(IWampChannel channel) => this.channel = channel;

            /// <summary>
            /// Close is synchronous, so disposal completes at once with a default ValueTask.
            /// </summary>
            public ValueTask DisposeAsync()
            {
                channel.Close();
                return default;
            }
        }
    }

    /// <summary>
    /// Lists the assemblies the container scans: modeller, cube model builders, resources, jobs,
    /// the source dimensions UI, and the AX common, AX 7 and AX 6 connectors.
    /// </summary>
    private class ProductAssemblies : IPelvazoAssemblyProvider
    {
        public IEnumerable<System.Reflection.Assembly> Assemblies => new[]
        {
            typeof(ModellerModule).Assembly, typeof(ModellerCoreModule).Assembly, typeof(CubeModelBuildersModule).Assembly, typeof(ResourceProperties).Assembly,
            typeof(ResourceNode).Assembly, typeof(ModelInitializationJob).Assembly, typeof(AddDimensionsJob).Assembly, typeof(SourceDimensionsController).Assembly,
            typeof(ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions.DimensionCode).Assembly,
            typeof(CachingDynamicsAxOrgHierarchies).Assembly, typeof(DynamicsAx7OrgHierarchies).Assembly, typeof(DynamicsAx6OrgHierarchies).Assembly
        };
    }
}
