using System.Linq;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.UI.Processing.OnDemandRefresh;
using Pelvazo.Query.ModelLinking;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class PipelineOnDemandRefreshSupportEvaluatorTests
    {
        // Publishing judges each pipeline: one loaded by a warehouse query can't be refreshed on demand,
        // and says so with the reason the analytic's client shows (the view-model reason of the same name).
        [Fact]
        public void A_warehouse_query_pipeline_is_judged_unable_to_refresh_on_demand()
        {
            var pipeline = new Mock<IPipeline> { DefaultValue = DefaultValue.Mock };
            pipeline.Setup(p => p.Name.Database).Returns(new DatabaseName("Sales budget"));
            pipeline.Setup(p => p.Loader).Returns(Mock.Of<IFromWarehouseQueryLoader>());
            pipeline.Setup(p => p.State.Steps).Returns(Enumerable.Empty<IStepState>());

            var evaluator = new PipelineOnDemandRefreshSupportEvaluator(
                Mock.Of<IFromDataSourceLoaderDataAlwaysFullLoadsJudge>(),
                Mock.Of<IPipelinePerformsWarehouseIncrementalMergeJudge>(),
                Mock.Of<IDerivedIncrementalLoadTypeConfiguration>());

            var reasons = evaluator.CalculateOnDemandRefreshSupport(pipeline.Object);

            Assert.Equal([UnsupportedOnDemandRefreshReason.WarehouseQueryPipeline], reasons.DoesNotSupportReasons);
            Assert.Empty(reasons.SkipsReasons);
        }
    }
}
