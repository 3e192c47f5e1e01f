/*
 * Builds ProcessModelResourceJob trees from real check jobs run against mocks and checks how
 * ProcessModelResourceJobViewModel shows them. RunCubeCheck runs a CheckCubeNeedsRepublishingJob
 * with chosen process and publish flags and a set judge answer. The licence test runs a
 * CheckDataSourceLicenseJob against mocked counts and a mocked licence before the tree is built.
 * In the first test only three child jobs are non-null, and the tree lists exactly those three.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Resources;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using ObmeDor.UI.Resources;
using ObmeDor.UICore.JobViewModels;
using Serilog;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ProcessModelJobTreeTests
{
    /// <summary>
    /// One shared model mock; the republishing judge's setup matches this exact instance.
    /// </summary>
    private static readonly IReadOnlyModel Model = Mock.Of<IReadOnlyModel>(m => m.Name == Mock.Of<IModelName>());
    /// <summary>
    /// Invariant-culture formatter shared by the view models and their provider, so output does not
    /// depend on the machine's culture.
    /// </summary>
    private static readonly ITimeFormatter TimeFormatter = new HumanReadableTimeFormatter(CultureInfo.InvariantCulture);

    [Fact]
    public async Task A_processing_run_lists_the_cube_check_the_licence_check_and_the_cleanup_in_order()
    {
        var cubeCheck = await RunCubeCheck(processCube: true, publishCube: true, cubeNeedsRepublishing: true);
        // The licence check is the fourth constructor argument, the cube check the fifth and the
        // cleanup the eighth.
        var job = new ProcessModelResourceJob(null, null, null, new CheckDataSourceLicenseJob(null, null, null, null, null),
            cubeCheck, null, null, new PostProcessCleanupJob(null, null, null), null, null);

        var tree = new ProcessModelResourceJobViewModel(job, new ProcessModelResourceJobViewModelProvider(TimeFormatter, null, null, null), TimeFormatter);

        // The tree shows the cube check before the licence check, although the constructor takes
        // them the other way round.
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
        // The failure is carried as an Error result with NeedsRepublishing set, not as a thrown
        // exception.
        Assert.Null(cubeCheck.Exception);
    }

    // The licence check of a processing run finds the model's data sources over the licensed count (10 in all, 3 of
    // them published by this model, 5 in its design: 12 of 11); outside grace the run's tree shows that node failed,
    // with the quota message.
    [Fact]
    public async Task A_licence_check_over_the_data_source_quota_shows_failed_in_the_tree_with_its_message()
    {
        var published = new List<ResourceProperties>();
        var design = new List<ResourceProperties>();
        // Both lists are empty, so the It.Is conditions compare by reference: each provider's own
        // list instance picks its count.
        var counts = Mock.Of<ILicensedDataSourceCountProvider>(c => c.GetTotalLicensedDataSourceCount() == 10
            && c.GetLicensedDataSourceCount(It.Is<IReadOnlyList<ResourceProperties>>(l => l == published)) == 3
            && c.GetLicensedDataSourceCount(It.Is<IReadOnlyList<ResourceProperties>>(l => l == design)) == 5);
        var licenceCheck = new CheckDataSourceLicenseJob(
            Mock.Of<IDesignModelSubResourcePropertiesProvider>(p => p.DataSources == design),
            Mock.Of<IPublishedModelSubResourcePropertiesProvider>(p => p.DataSources == published),
            counts,
            Mock.Of<ICurrentLicenseEvaluator>(e => e.IsInGrace() == false),
            Mock.Of<ILicenseStore>(s => s.GetLicense() == Mock.Of<ILicenseWrapper>(l => l.DataSourcesCount == 11)));
        // Run before the tree is built, so the node reads a finished result and its messages.
        await licenceCheck.RunAsync(new LoggerConfiguration().CreateLogger(), CancellationToken.None);
        var job = new ProcessModelResourceJob(null, null, null, licenceCheck,
            await RunCubeCheck(processCube: true, publishCube: true, cubeNeedsRepublishing: false), null, null,
            new PostProcessCleanupJob(null, null, null), null, null);

        var tree = new ProcessModelResourceJobViewModel(job, new ProcessModelResourceJobViewModelProvider(TimeFormatter, null, null, null), TimeFormatter);

        // Picks the licence node out of the children by type wherever it sits.
        var node = Assert.IsType<CheckDataSourceLicenseJobViewModel>(tree.ChildJobs.Single(n => n is CheckDataSourceLicenseJobViewModel));
        Assert.Equal(JobResultViewModel.Error, node.Result);
        var message = Assert.Single(node.Messages);
        Assert.Equal(JobMessageTypeViewModel.Error, message.MessageType);
        Assert.Equal("Licensed data sources quota exceeded", message.Message);
    }

    /// <summary>
    /// Creates and runs a cube republishing check; the caller chooses whether the run processes and
    /// publishes the cube and what the judge answers.
    /// </summary>
    private static async Task<CheckCubeNeedsRepublishingJob> RunCubeCheck(bool processCube, bool publishCube, bool cubeNeedsRepublishing)
    {
        // The judge answers only for the shared Model with true as its second argument; any other
        // call gets the default false.
        var judge = Mock.Of<ICubeNeedsRepublishingJudge>(j =>
            j.NeedsRepublishing(Model, true, It.IsAny<ILogger>(), It.IsAny<CancellationToken>()) == cubeNeedsRepublishing);
        // Positional options: publishCube is the second argument and processCube the eighth, while
        // every other value is fixed.
        var options = new ProcessOptions(false, publishCube, true, false, false, true, false, processCube, false, false,
            ProcessDataLoadType.Default, 4, 4, Array.Empty<DomainObjectId>(), true, Array.Empty<ProcessScriptId>(), true,
            Array.Empty<DomainObjectId>(), true, Array.Empty<CompanyValue>(), true, false, false);
        var job = new CheckCubeNeedsRepublishingJob(judge, options, Model);
        // Runs the check with a fresh Serilog logger and no cancellation, so Result is set when
        // the helper returns.
        await job.RunAsync(new LoggerConfiguration().CreateLogger(), CancellationToken.None);
        return job;
    }
}
