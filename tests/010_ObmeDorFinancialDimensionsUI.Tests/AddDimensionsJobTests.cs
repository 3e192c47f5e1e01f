/*
 * Runs an add-dimensions job against a mocked data source and checks what it writes back to the
 * source's known dimensions. Of the dimension jobs the factory returns, only the one that produced
 * a pipeline ends up recorded, carrying the reference state made for that pipeline. The existing
 * organisation entry and the old metadata are kept. Cache invalidation must not run when the
 * schema judge says no refresh is needed.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Serilog;
using Xunit;

namespace ObmeDor.FinancialDimensionsUI.Tests;

public class AddDimensionsJobTests
{
    /// <summary>
    /// Builds a dimension job mock with a fixed id, name and pipeline. A null pipeline stands for a
    /// dimension whose initialisation produced nothing.
    /// </summary>
    private static IInitializeDimensionJob Dimension(string id, string name, IPipeline pipeline) =>
        Mock.Of<IInitializeDimensionJob>(j => j.EncodedDimensionId == id && j.DimensionName == name && j.DimensionPipeline == pipeline);

    [Fact]
    public async Task The_dimensions_a_source_reports_are_recorded_on_the_data_source_with_their_new_pipelines()
    {
        var dataSource = new Mock<IConfiguredDataSource>();
        // SetupProperty makes KnownSourceDimensions writable on the mock, so the test can read
        // back whatever the job stores. It starts with a financial "DEPT" entry and an
        // organisation entry "7", with metadata "old".
        dataSource.SetupProperty(d => d.KnownSourceDimensions, new KnownSourceDimensions(new[]
        {
            new SourceDimension("Dept", "Dept", "DEPT", SourceDimensionType.Financial, false, null),
            new SourceDimension("Org", "Org", "7", SourceDimensionType.OrgHierarchy, true, null),
        }, "old"));
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new IPipeline[0]);
        var dept = Mock.Of<IPipeline>();
        var deptReference = Mock.Of<IPipelineReferenceState>();
        // The reference factory answers only for the DEPT pipeline, so the recorded entry's
        // CreatedPipeline can be checked by identity.
        var references = Mock.Of<IPipelineReferenceStateFactory>(f => f.CreateReferenceState(dept) == deptReference);
        var cache = new Mock<ICacheInvalidator>();
        var initialization = Mock.Of<IModelInitializationJobFactory>(f =>
            f.CreateJob(dataSource.Object, It.IsAny<IAsyncModelInitializationCreatePipelineJobsFactory>()) == Mock.Of<IModelInitializationJob>());
        // The job factory yields DEPT with a pipeline and FAILED without one. The metadata job
        // reports null, which must leave the existing metadata untouched.
        var dimensions = Mock.Of<IInitializeDimensionJobsFactory>(f =>
            f.CreateJobs(It.IsAny<CancellationToken>()) == Task.FromResult<System.Collections.Generic.IReadOnlyList<IInitializeDimensionJob>>(
                new[] { Dimension("DEPT", "Department", dept), Dimension("FAILED", "Failed", null) }) &&
            f.CreateLoadMetadataJob() == Mock.Of<ILoadMetadataJob>(j => j.Metadata == null));

        var job = new AddDimensionsJobFactory(model, initialization, Mock.Of<IDependencyCycleDetector>(), references, cache.Object)
            .CreateAddDimensionsJob(dataSource.Object, Mock.Of<IAsyncModelInitializationCreatePipelineJobsFactory>(), dimensions,
                Mock.Of<IDataSourcePipelineUpdaterFactory>(), new DependencyFirstPipelineSorter(model),
                Mock.Of<IShouldRefreshDataSourceSchemaJudge>(j => j.ShouldRefreshSchema(It.IsAny<CancellationToken>()) == Task.FromResult(false)),
                SourceDimensionType.Financial);
        await job.RunAsync(Mock.Of<ILogger>(), CancellationToken.None);

        Assert.Equal(JobResult.Success, job.Result);
        var known = dataSource.Object.KnownSourceDimensions;
        // FAILED is absent because it had no pipeline. DEPT is now enabled and named "Department",
        // and "7" survives because the job was asked for financial dimensions only.
        Assert.Equal(new[] { "7", "DEPT" }, known.SourceDimensions.Select(d => d.Id));
        var recorded = known.SourceDimensions.Single(d => d.Id == "DEPT");
        Assert.True(recorded.IsEnabled);
        Assert.Equal(("Department", SourceDimensionType.Financial), (recorded.Name, recorded.DimensionType));
        Assert.Same(deptReference, recorded.CreatedPipeline);
        Assert.Equal("old", known.Metadata);
        cache.Verify(c => c.InvalidateTables(It.IsAny<ICacheScope>()), Times.Never);
    }
}
