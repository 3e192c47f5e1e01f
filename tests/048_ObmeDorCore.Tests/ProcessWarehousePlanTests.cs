/*
 * Resolves the bootstrapping warehouse job from the real container and checks the order in which
 * pipeline results are materialized. The mocked IPipelineWorker records each pipeline's display
 * name when MaterializeResult is called. The activity-logging factory returns every job it is
 * given unchanged, so the container's own jobs run. The other registrations only satisfy the
 * container with empty mocks. Four pipelines form a chain: Customer and Product, then Sales
 * reading both, then Report reading Sales.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Moq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Serilog;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The bootstrapping warehouse process job as the container builds it, its factory planning for the selected pipelines: each pipeline's
/// result is materialized after those of the pipelines it depends on (the warehouse work itself stands in).
/// </summary>
public class ProcessWarehousePlanTests
{
    [Fact]
    public void Dependent_pipelines_are_materialized_after_the_pipelines_they_read()
    {
        // MaterializeResult may be called from several threads at once, so each addition is made
        // under a lock.
        var ran = new List<string>();
        var worker = new Mock<IPipelineWorker>();
        worker.Setup(w => w.MaterializeResult(It.IsAny<IPipeline>(), It.IsAny<MaterializeResultInfo>(), It.IsAny<ILogger>(), It.IsAny<ModelProcessOptions>(), It.IsAny<CancellationToken>()))
            .Callback<IPipeline, MaterializeResultInfo, ILogger, ModelProcessOptions, CancellationToken>((p, _, _, _, _) => { lock (ran) ran.Add(p.Name.Display.DefaultCultureValue); });
        // Sales depends on Customer and Product, and Report depends on Sales. Customer and Product
        // have no dependencies, so they may run in either order.
        IPipeline customer = Pipeline("Customer"), product = Pipeline("Product"), sales = Pipeline("Sales", customer, product), report = Pipeline("Report", sales);
        var logging = new Mock<IActivityLoggingJobFactory>(); // 068's activity log passes the jobs on
        // Returning the argument makes the logging wrapper transparent, so the plan the factory
        // builds is what actually runs.
        logging.Setup(f => f.CreateMaterializeResultJob(It.IsAny<IMaterializeResultJob>())).Returns<IMaterializeResultJob>(j => j);
        logging.Setup(f => f.CreateProcessWarehouseJob(It.IsAny<IProcessWarehouseJob>())).Returns<IProcessWarehouseJob>(j => j);

        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(worker.Object);
        builder.RegisterInstance(logging.Object);
        builder.RegisterInstance(Mock.Of<IActivityLoggingProcessScriptJobFactory>());
        builder.RegisterInstance(Mock.Of<IMaterializeLoaderSourceJobsFactory>()); // source migration is off here
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.IRestResultTableMaterializer>()); // the REST service's client is not in the tree
        // Default process options and an empty data-script list. The same instance is registered
        // again below as the reporting-optimization provider.
        var model = Mock.Of<IReadOnlyModel>(m => m.ModelProcessOptions == ModelProcessOptions.Default && m.DataScripts == new IDataScript[0]);
        builder.RegisterInstance(model);
        builder.RegisterInstance<IOptimizeForWarehouseReportingProvider>(model);
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "4"));
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>());
        builder.RegisterInstance(Mock.Of<IHasProcessTimestamp>()); // the run's ModelProcessOperation
        builder.RegisterInstance(Mock.Of<IPipelineReferenceFactory>()); // 068's ModellerModule registers the model's
        builder.RegisterInstance(Mock.Of<GarmeFen.Licensing.ILicensedFeaturesProvider>()); // unlicensed
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.Analytics.ICubeCompositeKeyCapabilitiesProvider>()); // 068's (cube server)
        builder.RegisterInstance(Mock.Of<IWarehouseOnlyModelJudge>()); // 068's
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.Source.IDataSourceSourceTablesReader>()); // 068's data-source host
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.Source.IDataSourceDataFetcher>());
        builder.RegisterInstance(Mock.Of<IDataSourceQueryExecutor>());
        builder.RegisterInstance(Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.IForecastingApiClient>()); // outside service
        // Report is selected first, against dependency order, so passing shows the plan orders by
        // dependencies and not by selection order.
        builder.RegisterInstance<ISelectedPipelines>(new SelectedPipelines { report, sales, customer, product });
        builder.RegisterInstance<ISelectedDataScripts>(new SelectedScripts());
        builder.RegisterInstance(new ProcessOptions(false, false, true, false, false, true, true, false, false, false, ProcessDataLoadType.Default, 4, 4,
            [], true, [], true, [], true, [], true, false, false));
        var job = builder.Build().Resolve<IBootstrappingProcessWarehouseJob>();

        // The task is blocked on, and failures are then read from job.Exception rather than caught
        // as a thrown exception.
        job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None).Wait();

        Assert.Null(job.Exception);
        // Sales has to follow both Customer and Product, and Report has to follow Sales, so
        // positions 2 and 3 are fixed.
        Assert.Equal(new[] { "Sales", "Report" }, ran.Skip(2));
        // Customer and Product may finish in either order, so they are compared after sorting.
        Assert.Equal(new[] { "Customer", "Product" }, ran.Take(2).OrderBy(n => n));
    }

    /// <summary>
    /// Builds a Moq pipeline named after the given string, with the given dependencies, no steps,
    /// no data-script dependencies and a default error configuration. The worker callback records
    /// the pipeline through Name.Display.DefaultCultureValue.
    /// </summary>
    private static IPipeline Pipeline(string name, params IPipeline[] dependencies) => Mock.Of<IPipeline>(p =>
        p.Name == new PipelineName(new LocalizableString(name), new DatabaseName(name), false) && p.Dependencies == dependencies &&
        p.Steps == new IStep[0] && p.DataScriptDependencies == new IDataScript[0] && p.ErrorConfiguration == new PipelineErrorConfiguration());

    /// <summary>
    /// These list types satisfy the selection interfaces and can be filled with collection
    /// initializers.
    /// </summary>
    private sealed class SelectedPipelines : List<IPipeline>, ISelectedPipelines;

    private sealed class SelectedScripts : List<IDataScript>, ISelectedDataScripts;
}
