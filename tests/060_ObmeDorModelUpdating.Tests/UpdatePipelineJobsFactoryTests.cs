/*
 * Checks that UpdatePipelineJobsFactory makes jobs only for pipelines whose primary source is the
 * data source and whose updater reports that an update is needed. The jobs are ordered by
 * DependencyFirstPipelineSorter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Xunit;

namespace ObmeDor.ModelUpdating.Tests;

public class UpdatePipelineJobsFactoryTests
{
    private readonly IConfiguredDataSource _dataSource = Mock.Of<IConfiguredDataSource>();

    /// <summary>
    /// A pipeline mock whose loader reports whether _dataSource is its primary source, with the
    /// given dependencies.
    /// </summary>
    private Mock<IPipeline> Pipeline(bool fromDataSource, params IPipeline[] dependencies)
    {
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Loader.IsPrimaryDataSource(_dataSource)).Returns(fromDataSource);
        pipeline.Setup(p => p.Dependencies).Returns(dependencies);
        return pipeline;
    }

    [Fact]
    public async Task Jobs_are_made_for_the_data_sources_pipelines_that_need_an_update_dependencies_first()
    {
        var b = Pipeline(true).Object;
        var a = Pipeline(true, b).Object;
        var other = Pipeline(false).Object;
        var upToDate = Pipeline(true).Object;
        // a is listed ahead of its dependency b, so the expected order b, a can only come from the
        // sorter.
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { a, other, upToDate, b });

        var updaters = new Mock<IDataSourcePipelineUpdaterFactory>();
        // Every pipeline except upToDate reports that it needs an update.
        updaters.Setup(f => f.Create(It.IsAny<IPipeline>()))
                .Returns((IPipeline p) => Mock.Of<IDataSourcePipelineUpdater>(u =>
                    u.ShouldUpdatePipeline(It.IsAny<CancellationToken>()) == Task.FromResult(p != upToDate)));

        var jobs = await new UpdatePipelineJobsFactory(updaters.Object, model, _dataSource, new DependencyFirstPipelineSorter(model))
            .CreateJobs(CancellationToken.None);

        Assert.Equal(new[] { b, a }, jobs.Select(j => j.Pipeline));
        // Pipelines from other sources are skipped before any updater is created for them.
        updaters.Verify(f => f.Create(other), Times.Never);
    }
}
