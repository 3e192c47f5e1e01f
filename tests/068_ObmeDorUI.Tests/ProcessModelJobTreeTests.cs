using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Jobs;
using ObmeDor.DataSource.Schema;
using ObmeDor.UI.Models.Jobs;
using ObmeDor.UI.Models.Jobs.Processing;
using ObmeDor.UI.Processing;
using Pelvazo.Time.Formatting.TimeFormatter;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ProcessModelJobTreeTests
{
    private static readonly IReadOnlyModel Model = Mock.Of<IReadOnlyModel>(m => m.Name == Mock.Of<IModelName>());
    private static readonly ITimeFormatter TimeFormatter = new HumanReadableTimeFormatter(CultureInfo.InvariantCulture);

    [Fact]
    public async Task A_processing_run_lists_the_cube_check_the_licence_check_and_the_cleanup_in_order()
    {
        var cubeCheck = await RunCubeCheck(processCube: true, publishCube: true, cubeNeedsRepublishing: true);
        var job = new ProcessModelResourceJob(null, null, null, new CheckDataSourceLicenseJob(null, null, null, null, null),
            cubeCheck, null, null, new PostProcessCleanupJob(null, null, null), null, null);

        var tree = new ProcessModelResourceJobViewModel(job, new ProcessModelResourceJobViewModelProvider(TimeFormatter, null, null, null), TimeFormatter);

        Assert.Collection(tree.ChildJobs,
            node => Assert.IsType<CheckCubeStatusJobViewModel>(node),
            node => Assert.IsType<CheckDataSourceLicenseJobViewModel>(node),
            node => Assert.IsType<PostProcessCleanupJobViewModel>(node));
    }

    [Fact]
    public async Task Processing_without_publishing_a_cube_that_needs_republishing_fails_the_check()
    {
        var cubeCheck = await RunCubeCheck(processCube: true, publishCube: false, cubeNeedsRepublishing: true);

        Assert.Equal(JobResult.Error, cubeCheck.Result);
        Assert.True(cubeCheck.NeedsRepublishing);
        Assert.Null(cubeCheck.Exception);
    }

    private static async Task<CheckCubeNeedsRepublishingJob> RunCubeCheck(bool processCube, bool publishCube, bool cubeNeedsRepublishing)
    {
        var judge = Mock.Of<ICubeNeedsRepublishingJudge>(j =>
            j.NeedsRepublishing(Model, true, It.IsAny<ILogger>(), It.IsAny<CancellationToken>()) == cubeNeedsRepublishing);
        var options = new ProcessOptions(false, publishCube, true, false, false, true, false, processCube, false, false,
            ProcessDataLoadType.Default, 4, 4, Array.Empty<DomainObjectId>(), true, Array.Empty<ProcessScriptId>(), true,
            Array.Empty<DomainObjectId>(), true, Array.Empty<CompanyValue>(), true, false, false);
        var job = new CheckCubeNeedsRepublishingJob(judge, options, Model);
        await job.RunAsync(new LoggerConfiguration().CreateLogger(), CancellationToken.None);
        return job;
    }
}
