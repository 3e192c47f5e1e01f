/*
 * Resolves the on-demand refresh analytics service from the plug-in container and checks what it
 * reports for a cube connection. The cube finder maps the connection to a model id, and the
 * locator supplies that model's resource properties and its published resource. The published
 * resource carries the analysis stored at publishing: measure groups listing pipeline ids, and one
 * judged entry per pipeline. The insecure resource service supplies the pipeline resources under
 * the model, so each pipeline can be paired with its resource id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Moq;
using ObmeDor.UI.Processing.OnDemandRefresh;
using ObmeDor.UI.Resources;
using Pelvazo.Query.ModelLinking;
using Pelvazo.DependencyInjection;
using Pelvazo.DependencyInjection.Autofac;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class OnDemandRefreshAnalyticsServiceTests
    {
        // An analytic on a published model asks which pipelines behind its measure groups can be
        // refreshed on demand: the service answers from the analysis stored at publishing, each
        // lineage pipeline once with its judged support and its pipeline resource id.
        [Fact]
        public void An_analytics_measure_groups_pipelines_are_reported_with_their_published_on_demand_support()
        {
            var modelId = Guid.NewGuid();
            var modelResourceId = Guid.NewGuid();
            var sales = Guid.NewGuid();
            var customers = Guid.NewGuid();
            var dates = Guid.NewGuid();
            var salesResourceId = Guid.NewGuid();
            var connection = Mock.Of<ICubeConnectionInfo>();
            var typeInfos = new Mock<IResourceTypeInfoManager>();
            // Both GetTypeInfo overloads, by name and by type, are set up to return a null type
            // info.
            typeInfos.Setup(t => t.GetTypeInfo(It.IsAny<string>())).Returns(new NullResourceTypeInfo());
            typeInfos.Setup(t => t.GetTypeInfo(It.IsAny<Type>())).Returns(new NullResourceTypeInfo());
            ResourceTypeInfoManager.Instance = typeInfos.Object;

            // The analysis info is stamped with the evaluator's current evaluation version.
            var published = new PublishedModelResource
            {
                OnDemandRefreshAnalysisInfo = new OnDemandRefreshAnalysisInfo(
                    OnDemandRefreshSupportEvaluator.EvaluationVersion,
                    [
                        new OnDemandRefreshAnalysisMeasureGroupInfo("Sales", [sales, customers, dates]),
                        new OnDemandRefreshAnalysisMeasureGroupInfo("Budget", [Guid.NewGuid()]),
                    ],
                    [
                        new OnDemandRefreshAnalysisPipelineInfo(sales, "Sales", OnDemandRefreshSupportResult.Supported, UnsupportedOnDemandRefreshReason.None, SkipOnDemandRefreshReason.None),
                        new OnDemandRefreshAnalysisPipelineInfo(customers, "Customers", OnDemandRefreshSupportResult.Unsupported, UnsupportedOnDemandRefreshReason.ContainsSqlStep, SkipOnDemandRefreshReason.None),
                        new OnDemandRefreshAnalysisPipelineInfo(dates, "Dates", OnDemandRefreshSupportResult.Skipped, UnsupportedOnDemandRefreshReason.None, SkipOnDemandRefreshReason.DateTimePipeline),
                    ]),
            };

            var user = new Mock<IUserProvider>();
            var locator = new Mock<IModelResourceLocator>();
            // The model's resource id comes from the locator and is reported back as
            // ModelResourceId.
            locator.Setup(l => l.GetModelResourceProperties(modelId, It.IsAny<User>())).Returns(new ResourceProperties { Id = modelResourceId });
            locator.Setup(l => l.GetPublishedModelResource(modelId, It.IsAny<User>())).Returns(published);
            var finder = Mock.Of<ICubeToIdFinder>(f => f.GetModelId(connection) == modelId);
            var resources = new Mock<IInsecureResourceService>();
            // Only the Sales pipeline has a pipeline resource under the model; its extended
            // properties carry the pipeline id used to pair it with the analysis entry.
            resources.Setup(r => r.SearchDescendantResourceProperties(modelResourceId, It.IsAny<GarmeFen.Core.Persistence.SearchFilters.ISearchFilter[]>()))
                     .Returns([new ResourceProperties { Id = salesResourceId, ExtendedProperties = new SerializableUnknownType<object>(new PipelineResourceProperties { PipelineId = sales }) }]);

            // Resolved as the portal's start registers it (029's cell-set result builder takes it).
            var builder = ModellerModuleContainerTests.PluginContainer();
            builder.RegisterInstance(finder).As<ICubeToIdFinder>();
            builder.RegisterInstance(locator.Object).As<IModelResourceLocator>();
            builder.RegisterInstance(user.Object).As<IUserProvider>();
            builder.RegisterInstance(resources.Object).As<IInsecureResourceService>();
            // The portal's background-task queue and settings live in its SQL Server database (host).
            builder.RegisterInstance(Mock.Of<ObmeDor.UI.Controllers.Helper.IModelProcessEnqueuer>()).As<ObmeDor.UI.Controllers.Helper.IModelProcessEnqueuer>();
            // The work bus, status notifier and settings store are registered as bare mocks; no
            // call on them is checked here.
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.BackgroundTasks.Queue.IWorkBus>()).As<GarmeFen.Core.BackgroundTasks.Queue.IWorkBus>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.BackgroundTasks.Messaging.ITaskStatusNotifier>()).As<GarmeFen.Core.BackgroundTasks.Messaging.ITaskStatusNotifier>();
            builder.RegisterInstance(Mock.Of<GarmeFen.Core.Settings.New.ISystemSettingsStore>()).As<GarmeFen.Core.Settings.New.ISystemSettingsStore>();
            var service = builder.Build().Resolve<IOnDemandRefreshAnalyticsService>();

            // The published resource carries analysis info, and the service reports on-demand
            // support as available.
            Assert.True(service.HasPublishedOnDemandSupport(connection));
            // The measure group is requested as lower-case "sales" while stored as "Sales", and
            // the expected results show the name matched without regard to case.
            var results = service.RetrieveOnDemandRefreshSupport(connection, ["sales"]);

            Assert.Equal(OnDemandRefreshResultFailure.None, results.Failure);
            Assert.Equal(modelResourceId, results.ModelResourceId);
            // Pipelines come back in the order of the Sales group's id list, each once.
            Assert.Equal(["Sales", "Customers", "Dates"], results.Pipelines.Select(p => p.Name));
            // Only the first pipeline has a resource id to check, since the others have no
            // pipeline resource under the model.
            Assert.Equal(salesResourceId, results.Pipelines[0].ResourceId);
            Assert.IsType<PipelineSupportsOnDemandRefresh>(results.Pipelines[0].EvaluatedSupport);
            // Each stored result maps to its support type: Supported to a plain support, and
            // Unsupported or Skipped to a type carrying the stored reason.
            Assert.Equal(UnsupportedOnDemandRefreshReason.ContainsSqlStep, Assert.IsType<PipelineDoesNotSupportOnDemandRefresh>(results.Pipelines[1].EvaluatedSupport).Reason);
            Assert.Equal(SkipOnDemandRefreshReason.DateTimePipeline, Assert.IsType<PipelineSkipsOnDemandRefresh>(results.Pipelines[2].EvaluatedSupport).Reason);
        }
    }
}
