/*
 * Builds the portal container with no database, creates a model with a SQL data source that has a
 * gateway and a two-step "Orders" pipeline loading from it, and runs one serialized command in
 * each resource's view scope through Run. Afterwards the pipeline's last step must hold a single
 * SQL expression calculation named "Net", and the data source's gateway must be cleared. The state
 * is checked on the same objects the commands changed.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Routing;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ModellerViewCommandTests
    {
        // A posted modeller command runs in the scope CommandController gets for its view (the resource type's view
        // module from ModellerPlugin): a pipeline view's AddCalculationCommand adds the calculation to the open
        // pipeline resource's step, and a data-source view's DataSourceSetGatewayIdCommand clears the open source's gateway.
        // The pipeline view's step preview resolves too (its finalizer reads the preview row count setting), and so does the
        // data-source view's OAuth sign-in controller (its login state provider).
        [Fact]
        public void Pipeline_and_data_source_view_commands_run_through_the_portals_view_scopes()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>(); // no database: resources come loaded
            var root = builder.Build();
            ResourceTypeInfoManager.Instance = root.Resolve<IResourceTypeInfoManager>();
            // An uninitialized Organization is made the current one until the method ends.
            using var org = GarmeFen.Core.Security.Organization.OverrideCurrent((GarmeFen.Core.Security.Organization)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GarmeFen.Core.Security.Organization)));

            var model = new ModelResource { Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
            var source = new DataSourceState(new DataSourcePackageId("Sql"),
                new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Server", "localhost") }, new Version(1, 0)),
                ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
                IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
                new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
            // A gateway is set first so that clearing it can be seen.
            source.SetDataGateway(new DataGatewayId(Guid.NewGuid()), "Gateway");
            var dataSource = new DataSourceResource(new LocalizableString("ERP"), source) { Parent = model };
            // The loader references the data source by its resource Id and reads the full
            // "dbo.Order" table.
            var orders = new PipelineState(new PipelineName(new LocalizableString("Orders"), new DatabaseName("Orders"), true),
                new FromDataSourceTableLoaderState(new DataSourceReferenceState(DomainObjectId.New(), dataSource.Id, "ERP"),
                    new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
            // An initial pass-through step, then a mapping step; the command targets the last one.
            orders.AddStep(new InitialPassThroughStepState("Source", new PipelineTableSchema()));
            orders.AddStep(new MappingStepState(Guid.NewGuid(), "Clean", new PipelineTableSchema()));
            var pipeline = new PipelineResource { Name = new LocalizableString("Orders"), Data = orders, Parent = model };

            // The step id is spliced into the JSON, so the command addresses this pipeline's
            // "Clean" step.
            Run(root, pipeline, "{\"$type\":\"ObmeDor.UI.Commands.AddCalculationCommand, ObmeDor.UI\",\"StepId\":\"" + orders.Steps.Last().Id + "\",\"ColumnId\":\"Net\"}",
                scope => scope.Resolve<ObmeDor.UI.Controllers.StepPreviewController>());
            // A null GatewayId is what clears the gateway.
            Run(root, dataSource, "{\"$type\":\"ObmeDor.UI.Commands.DataSourceSetGatewayIdCommand, ObmeDor.UI\",\"GatewayId\":null}",
                scope => scope.Resolve<ObmeDor.UI.Controllers.DataSourceOAuthLoginController>());

            // Single fails unless exactly one column setting exists, and that setting must be a
            // SQL expression calculation.
            var calculation = Assert.IsType<ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.SqlExpressionCalculationSettings>(
                orders.Steps.Last().CalculationTransformSettings.ColumnSettings.Single());
            Assert.Equal("Net", calculation.OutputColumnId.Value);
            Assert.False(source.DataGatewayId.HasValue);
        }

        /// <summary>
        /// Opens a view scope for the resource over a mocked request, runs the serialized command
        /// in it synchronously, and then gives the open scope to inView.
        /// </summary>
        private static void Run(ILifetimeScope root, Resource resource, string command, Action<ILifetimeScope> inView = null)
        {
            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Server).Returns(Mock.Of<HttpServerUtilityBase>());
            http.Setup(h => h.Session).Returns(Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session"));
            http.Setup(h => h.Request).Returns(Mock.Of<HttpRequestBase>(r => r.Form == new NameValueCollection { { "pageKey", "page" } } && r.QueryString == new NameValueCollection()));
            // The view state key is the resource type's name, and the factory is looked up by the
            // runtime type.
            var viewState = root.ResolveKeyed<IResourceViewStateFactory>(resource.GetType()).Create(resource, new ViewStateKey(resource.GetType().Name));
            // The view stays open, as in the program: the commands start its background validation in child scopes of
            // this one, and disposing it under them races their registrations.
            var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(viewState, new RequestContext(http.Object, new RouteData())).BeginScope();
            // Blocks until the command finishes, so the assertions in the caller see its changes.
            scope.Resolve<ISerializedCommandRunner>().Execute(command).GetAwaiter().GetResult();
            inView?.Invoke(scope);
        }
    }
}
