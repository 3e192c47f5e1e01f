/*
 * Checks that TriggersPublishAndProcess builds a work item with the real
 * ModelProcessWorkItemFactory, hands it to the enqueuer under the model's name, and returns that
 * item's TaskId.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers.Helper;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Xunit;

namespace ObmeDor.UI.Tests;

public class TriggersPublishAndProcessTests
{
    // After a solution upgrade the model is queued to be published and processed whole, as the system user, and the
    // caller gets the queued task's id.
    [Fact]
    public void An_upgraded_model_is_queued_to_publish_and_process()
    {
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
        var model = new ModelResource { Name = new LocalizableString("Sales"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        ModelProcessWorkItem queued = null;
        var enqueuer = new Mock<IModelProcessEnqueuer>();
        // The setup matches only the name "Sales". A work item queued under any other name leaves
        // queued null, and the first assert fails.
        enqueuer.Setup(e => e.Enqueue(It.IsAny<ModelProcessWorkItem>(), "Sales")).Callback<ModelProcessWorkItem, string>((w, _) => queued = w);

        // Because the real factory is used, the flags, run-as user and trigger type checked below
        // are the ones it actually sets.
        var taskId = new TriggersPublishAndProcess(new ModelProcessWorkItemFactory(), enqueuer.Object).PublishAndProcess(model);

        Assert.NotNull(queued);
        // The returned id is the queued item's own TaskId, not a separately made value.
        Assert.Equal(queued.TaskId, taskId);
        Assert.Equal(model.Id, queued.ModelId);
        Assert.True(queued.ProcessConfiguration.PublishWarehouse && queued.ProcessConfiguration.PublishCube);
        Assert.True(queued.ProcessConfiguration.ProcessWarehouse && queued.ProcessConfiguration.AllPipelinesSelected);
        Assert.Same(InternalUsers.SystemUser, queued.RunAs);
        Assert.Equal(TriggerType.SolutionUpgrade, queued.TriggerInfo.Type);
    }
}
