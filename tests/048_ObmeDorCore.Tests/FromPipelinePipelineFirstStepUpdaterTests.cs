/*
 * Runs the first-step updater of a pipeline that loads from another pipeline, where the only step
 * carries a filter with one clause. It then checks that the schema updater is never asked to
 * update the schema. The data-info updater is a bare mock.
 */
using System;
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// Refreshing the first step of a pipeline that reads from another pipeline (the schema and data-info updaters stand in).
/// </summary>
public class FromPipelinePipelineFirstStepUpdaterTests
{
    [Fact]
    public void A_first_step_with_a_filter_keeps_its_schema()
    {
        var filter = new FilterSettings();
        // A clause is added so the step's filter is not empty.
        filter.AddClause(Guid.NewGuid());
        var step = Mock.Of<IStep>(s => s.FilterSettings == filter);
        var pipeline = Mock.Of<IPipeline<IFromPipelineLoader>>(p => p.Steps == new[] { step });
        var schemaUpdater = new Mock<ISetSourcePipelineSchemaUpdater>();

        new FromPipelinePipelineFirstStepUpdater(Mock.Of<ISetSourcePipelineCopyDataInfoUpdater>(), schemaUpdater.Object)
            .UpdateInitialStep(pipeline);

        schemaUpdater.Verify(u => u.UpdateSchema(It.IsAny<IPipeline>()), Times.Never);
    }
}
