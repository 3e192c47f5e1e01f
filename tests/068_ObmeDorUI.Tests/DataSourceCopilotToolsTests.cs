/*
 * Checks the copilot's PatchDataSource tool from start to end through CopilotToolProvider. The
 * tool finds the open data source from the view state key in the arguments among the context's
 * views. It applies the JSON patch to the serialised details and writes the result back into the
 * DataSourceState. It then sends a ResourceChangedByAIEvent to the session. The user's access
 * levels grant both data access and design, and the tool uses them when it runs.
 */
using System;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Copilot.JsonPatching;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using Microsoft.Extensions.AI;
using Moq;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.UI.Copilot;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DataSourceCopilotToolsTests
{
    // With a data source open in the modeller, the copilot's PatchDataSource call (a JSON patch of the details
    // GetDataSourceDetails shows) changes the source's process settings and tells the client.
    [Fact]
    public async Task A_patch_of_the_open_data_sources_parallel_loads_is_applied_to_the_source()
    {
        // Resource's constructor reads only the type's schema version.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        // ProcessSettings starts at 5 parallel materialisations, and the patch changes that to 2;
        // the Server setting is there to check that settings outside the patch are left alone.
        var state = new DataSourceState(new DataSourcePackageId("Sql"),
            new DataSourceSettingCollection(new IDataSourceSetting[] { new DataSourceStringSetting("Server", "localhost") }, new Version(1, 0)),
            ProcessorArchitecture.X64, new PreviewSettings(100), new ProcessSettings(5), new ProfileSettings(true, true),
            IncrementalLoadTimestampColumnSettings.From(null), new AutoSourceLoadDefaults(null, null),
            new BclTimeZoneId("UTC"), PipelineRetrySettingsConstants.CloudDatasource);
        // The data source has a parent model, so the serialiser can place it in a model.
        var dataSource = new DataSourceResource(new LocalizableString("ERP"), state) { Parent = new ModelResource { Name = new LocalizableString("Sales") } };
        // The key "source-view" is what the patch arguments name, and it ties the call to this
        // view and so to this data source.
        var view = Mock.Of<IResourceViewState>(v => v.Resource == dataSource && v.ViewStateKey == new ViewStateKey("source-view"));
        var sender = new Mock<ISessionMessageSender>();
        var access = Mock.Of<ICopilotAccessLevels>(a => a.CanAccessData && a.CanDesign);
        var tools = new CopilotToolProvider([new DataSourceCopilotTools(Mock.Of<ISecureResourceService>(),
            new DataSourceSerializer(Mock.Of<ILatestDataSourceMetadataProvider>()), new CopilotModelPatcher(), sender.Object, access)]);
        // Views is the only place the tool looks for the view, so the data source has to be open
        // in it for the patch to apply.
        var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann"), Views = [view] };

        // GetAIFunction returns the function by its tool name for this context; the arguments are
        // bound by the names viewStateKey and patch.
        var answer = await tools.GetAIFunction("PatchDataSource", context)!.InvokeAsync(new AIFunctionArguments
        {
            ["viewStateKey"] = "source-view",
            ["patch"] = new[] { new JsonPatchOperation(JsonPatchOp.Replace, "/processSettings/maxParallelMaterializeSource", JsonValue.Create(2)) },
        });

        Assert.Contains("OK", answer!.ToString());
        // The change lands on the same state object that was passed to the resource, not on a
        // copy.
        Assert.Equal(2, state.ProcessSettings.MaxParallelMaterializeSource);
        Assert.Equal("localhost", ((IDataSourceStringSetting)state.Settings.GetSetting("Server")).Value);
        // Exactly one change event is sent for the whole patch.
        sender.Verify(s => s.SendEvent(It.Is<ResourceChangedByAIEvent>(e => e != null)), Times.Once);
    }
}
