/*
 * Covers two copilot model tools. The first builds the plug-in container, overlays mocks that
 * capture the queued work item and report any looked-up task as failed, and resolves the tool
 * source alone into a CopilotToolProvider. It then invokes ProcessModel by view key and checks
 * both the queued configuration and that the answer carries the failure text. The second turns a
 * model into its copilot configuration, applies it back with one parameter dropped, and checks
 * which parameter remains. Both first install a static type-info manager, because building
 * resources reads it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Microsoft.Extensions.AI;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Copilot;
using ObmeDor.UI.Copilot.PipelineSummary;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.ClientMessaging;
using Pelvazo.Web.Core.Copilot;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ModelCopilotToolsTests
{
    // With a model open in the modeller, the copilot's ProcessModel call (the tool source built from the plug-in's
    // registrations) queues a full publish-and-process of the whole model and, once the task has failed, answers with the task's failure reasons.
    [Fact]
    public async Task The_process_tool_queues_a_full_publish_and_process_and_answers_the_failed_tasks_reasons()
    {
        // This is a static setting, so it stays in force for later tests in the same process;
        // every type maps to NullResourceTypeInfo.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Name = new LocalizableString("Sales model"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        // The tool finds this model through the view key "model-view", which is passed as the
        // viewStateKey argument below.
        var view = Mock.Of<IResourceViewState>(v => v.Resource == model && v.ViewStateKey == new ViewStateKey("model-view"));

        // The portal's side: resource store, process queue, task list, failure reasons.
        var saver = new Mock<IResourceRepository>();
        ModelProcessWorkItem? queued = null;
        var enqueuer = new Mock<IModelProcessEnqueuer>();
        // The setup only matches when the name argument is "Sales model", the resource's name. The
        // callback keeps the work item for the asserts.
        enqueuer.Setup(e => e.Enqueue(It.IsAny<ModelProcessWorkItem>(), "Sales model")).Callback((ModelProcessWorkItem item, string _) => queued = item);
        var failure = Mock.Of<ITaskFailureContext>();
        var tasks = new Mock<IBackgroundTaskRepository>();
        // The task list is empty, so the failure can only reach the answer through the indexer
        // below.
        tasks.Setup(t => t.GetTasks(It.IsAny<TaskTimeRange>())).Returns(new ITask[0]);
        // Whatever id is looked up, a new task for this model is returned, already marked failed
        // with the single failure context.
        tasks.Setup(t => t[It.IsAny<TaskId>()]).Returns((TaskId id) =>
        {
            var task = new ModelProcessTask(id, model.Id, "Sales model", DateTime.UtcNow, TriggerInfo.Manual("copilot"), "", null);
            task.MarkAsFailedForReasons(DateTime.UtcNow, [failure]);
            return task;
        });
        // Maps that one failure context to a reason whose message is the same for any culture set.
        // That text is what the answer must contain.
        var reasons = Mock.Of<ITaskFailureReasonProvider>(p => p.GetFailureReason(failure) == Mock.Of<ITaskFailureReason>(r => r.GetMessage(It.IsAny<CultureSet>()) == "The data source ERP is offline."));

        // Starts from the plug-in's own registrations. Because Autofac lets the last registration
        // of a service win, the instances added below take precedence over any earlier ones.
        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(saver.Object).As<IResourceRepository>();
        builder.RegisterInstance(enqueuer.Object).As<IModelProcessEnqueuer>();
        builder.RegisterInstance(tasks.Object).As<IBackgroundTaskRepository>();
        builder.RegisterInstance(reasons).As<ITaskFailureReasonProvider>();
        // Both access levels are granted.
        builder.RegisterInstance(Mock.Of<ICopilotAccessLevels>(a => a.CanAccessData && a.CanDesign)).As<ICopilotAccessLevels>();
        builder.RegisterInstance(Mock.Of<ISecureResourceService>()).As<ISecureResourceService>();
        builder.RegisterInstance(Mock.Of<IOrganizationSource>()).As<IOrganizationSource>();
        builder.RegisterInstance(Mock.Of<ISessionMessageSender>()).As<ISessionMessageSender>();
        builder.RegisterInstance(Serilog.Core.Logger.None).As<Serilog.ILogger>();
        builder.RegisterInstance(Mock.Of<GarmeFen.Core.Settings.New.ISystemSettingsStore>()).As<GarmeFen.Core.Settings.New.ISystemSettingsStore>();
        // The tool source is taken alone: the other sources' services (the package feed, settings store) are the portal's.
        builder.RegisterType<ModelCopilotTools>();
        // Build runs only after every registration above, and the provider receives just the one
        // resolved source.
        var tools = new CopilotToolProvider([builder.Build().Resolve<ModelCopilotTools>()]);
        var context = new CopilotContext { User = new User("Ann", "Ann", "ann", "ann"), Views = [view] };

        // The tool is looked up by name and invoked with the argument name viewStateKey. The
        // null-forgiving operators assume the function exists and returns a value.
        var answer = (await tools.GetAIFunction("ProcessModel", context)!.InvokeAsync(new AIFunctionArguments { ["viewStateKey"] = "model-view" }))!.ToString();

        Assert.NotNull(queued);
        Assert.Equal(model.Id, queued!.ModelId);
        var configuration = queued.ProcessConfiguration;
        // Every publish and process step must be switched on.
        Assert.True(configuration.PublishWarehouse && configuration.PublishCube && configuration.ProcessWarehouse && configuration.ProcessCube
                    && configuration.MigrateSourceData && configuration.MaterializeResult);
        Assert.Equal(ProcessDataLoadType.FullRefresh, configuration.ProcessDataLoadType);
        // Every selection flag is set, so the whole model is processed and nothing is picked out.
        Assert.True(configuration.AllPipelinesSelected && configuration.AllDataSourcesSelected && configuration.AllDataScriptsSelected && configuration.AllCompaniesSelected);
        // The answer must carry both the general failure line and the reason's own message.
        Assert.Contains("Processing failed.", answer);
        Assert.Contains("The data source ERP is offline.", answer);
    }

    // The copilot's model update, given the model's parameters less one, removes that parameter and keeps the others.
    [Fact]
    public void A_model_update_leaving_out_a_parameter_removes_it_and_keeps_the_others()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Name = new LocalizableString("Sales model"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        // Region is the parameter that survives; its Id is the key of the filter below.
        var region = new UserParameter(new ParameterId(Guid.NewGuid())) { Name = new ParameterName("Region"), DataType = StringDataType.Default, Value = "North" };
        model.Data.AddParameter(region);
        // Year is the parameter the update leaves out.
        model.Data.AddParameter(new UserParameter(new ParameterId(Guid.NewGuid())) { Name = new ParameterName("Year"), DataType = StringDataType.Default, Value = "2024" });
        var serializer = new ModelSerializer(Mock.Of<ITimeZoneProvider>(), Mock.Of<ICulturesProvider>());
        var update = serializer.ToCopilotModelConfiguration(model);

        // The `with` expression copies the update and replaces only Parameters, leaving an array
        // that holds Region's entry alone.
        serializer.ApplyCopilotUpdateModel(model, update with { Parameters = update.Parameters.Where(p => p.Id == region.Id).ToArray() });

        // Assert.Same proves the existing Region instance is kept, not replaced by a rebuilt copy.
        Assert.Same(region, Assert.Single(model.Data.UserParameters));
    }
}
