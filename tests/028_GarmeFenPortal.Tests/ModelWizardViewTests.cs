/*
 * Builds the portal container with a client message sender that records the first dispatch
 * message, opens the view scope of a new-model wizard holding a model and a SQL data source, and
 * runs the create-model command through the serialized command runner. The command only starts the
 * creation job, so the test waits up to 30 seconds for its progress message to arrive for the
 * requesting session.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Threading.Tasks;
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
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.Resources;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ModelWizardViewTests
    {
        // The model wizard's view: its controller resolves, and the create-model command posted to it starts the
        // creation job in the background, whose progress reaches the session that asked.
        [Fact]
        public async Task The_wizards_create_model_command_runs_its_creation_job_and_reports_to_the_session()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<IRequestContext>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Logging.ILoggerControl>());
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>();
            // TrySetResult keeps only the first message; later ones are ignored instead of
            // throwing.
            var reported = new TaskCompletionSource<string>();
            var sender = new Mock<IClientMessageSender>();
            sender.Setup(s => s.SendDispatchMessageToSessionGroup(It.IsAny<SessionId>(), It.IsAny<DispatchMessage>()))
                .Callback<SessionId, DispatchMessage>((session, message) => reported.TrySetResult(session.Value + "/" + message.DispatchId));
            builder.RegisterInstance(sender.Object).As<IClientMessageSender>();
            var root = builder.Build();
            ResourceTypeInfoManager.Instance = root.Resolve<IResourceTypeInfoManager>();
            // An uninitialized Organization is made the current one, and disposing the returned
            // value at the end of the method undoes that.
            using var org = GarmeFen.Core.Security.Organization.OverrideCurrent((GarmeFen.Core.Security.Organization)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(GarmeFen.Core.Security.Organization)));

            // A new-model wizard holds its own new model (ApplyDefaults) and the data source it chose.
            var wizard = new ModelWizardResource();
            // The model is assigned through reflection on the property's setter rather than by
            // plain assignment.
            typeof(ModelWizardResource).GetProperty(nameof(ModelWizardResource.ModelResource))
                .SetValue(wizard, new ModelResource { Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) });
            // A SQL data source with one server setting, a preview of 100 rows, process setting 5
            // and the UTC time zone.
            var source = new DataSourceState(new DataSourcePackageId("Sql"),
                new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Server", "localhost") }, new Version(1, 0)),
                ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
                IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
                new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
            // The data source hangs under the wizard's model.
            wizard.DataSourceResource = new DataSourceResource(new LocalizableString("ERP"), source) { Parent = wizard.ModelResource };

            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Server).Returns(Mock.Of<HttpServerUtilityBase>());
            http.Setup(h => h.Session).Returns(Mock.Of<HttpSessionStateBase>(s => s.SessionID == "session"));
            http.Setup(h => h.Request).Returns(Mock.Of<HttpRequestBase>(r => r.Form == new NameValueCollection { { "pageKey", "page" } } && r.QueryString == new NameValueCollection()));
            var viewState = root.ResolveKeyed<IResourceViewStateFactory>(typeof(ModelWizardResource)).Create(wizard, new ViewStateKey("wizard"));
            // The scope is disposed once the command returns; the job keeps running after that and
            // still reports.
            using (var scope = root.Resolve<IViewScopeBuilder>().ForRequestViewState(viewState, new RequestContext(http.Object, new RouteData())).BeginScope())
            {
                // The wizard controller must expose the wizard's own model's id.
                Assert.Equal(wizard.ModelResource.Id, scope.Resolve<ObmeDor.UI.Controllers.ModelWizardController>().ModelResourceId());
                // The command's type is named by its "$type" with the assembly, and its DispatchId
                // "create" is the id the report must carry.
                await scope.Resolve<ISerializedCommandRunner>().Execute("{\"$type\":\"ObmeDor.UI.Commands.CreateModelCommand, ObmeDor.UI\",\"ModuleNames\":[],\"DispatchId\":\"create\"}");
            }

            // WhenAny returns whichever task finishes first; the report must win against the
            // 30-second delay.
            Assert.Same(reported.Task, await Task.WhenAny(reported.Task, Task.Delay(TimeSpan.FromSeconds(30))));
            // The session id comes from the mocked session, and the dispatch id from the command.
            Assert.Equal("session/create", reported.Task.Result);
        }
    }
}
