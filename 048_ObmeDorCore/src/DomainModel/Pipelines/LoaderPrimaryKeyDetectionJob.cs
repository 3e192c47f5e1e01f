/*
 * A bootstrapping job that creates child jobs to detect loader primary keys for the pipelines in
 * the options. Pipelines whose loader declares keys, and which pass the equivalence judge, get a
 * keys-based child job. Pipelines without loader keys whose data source cannot supply keys get a
 * preview-based child from the factory. The children are built in CreateChildren and exposed
 * through BootstrappedChildren. All of them share the same copy updater. The run is wrapped with
 * timing logs.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;

namespace ObmeDor.Core.DomainModel.Pipelines;

internal class LoaderPrimaryKeyDetectionJob(
    IReadOnlyModel model, 
    IWarehouseOperationContext warehouseOperationContext,
    KeyDetectionOptions options,
    ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge,
    IDetectLoaderPrimaryKeyFromPreviewJobFactory detectLoaderPrimaryKeyFromPreviewJobFactory,
    ICopyLoaderKeysToPipelineKeysUpdater copyLoaderKeysToPipelineKeysUpdater) : 
    BootstrappingJob, ILoaderPrimaryKeyDetectionJob
{
    /// <summary>
    /// Empty until CreateChildren runs, then replaced by the built list.
    /// </summary>
    public IReadOnlyList<DetectLoaderPrimaryKeyFromKeysJob> DetectLoaderPrimaryKeyFromKeysJobs { get; private set; } = new List<DetectLoaderPrimaryKeyFromKeysJob>();

    public IReadOnlyList<IDetectLoaderPrimaryKeyFromPreviewJob> DetectLoaderPrimaryKeyFromPreviewJobs { get; private set; } = new List<IDetectLoaderPrimaryKeyFromPreviewJob>();

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override void CreateChildren(ILogger logger)
    {
        // Materialised so that the Except below removes exactly this set of pipelines with loader
        // keys.
        var pipelines = options.Pipelines.Where(p => p.Loader.Keys.Any()).ToList();
        // Keeps only pipelines for which the judge reports loader and pipeline keys as equivalent.
        DetectLoaderPrimaryKeyFromKeysJobs = pipelines
            .Where(PipelineKeysAreNotConfigured)
            .Select(CreateDetectLoaderPrimaryKeyFromKeysJob).ToList();
        // Example: A has loader keys, B has none but its source HasKeys, and C has neither. A can
        // get a keys job, C gets a preview job, and B gets no child at all.
        DetectLoaderPrimaryKeyFromPreviewJobs = options.Pipelines.Except(pipelines)
            .Where(p => !p.Loader.DataSource.Resolve().Capabilities.HasKeys)
            .Select(CreateDetectLoaderPrimaryKeyFromPreviewJob).ToList();
    }

    private bool PipelineKeysAreNotConfigured(IPipeline pipeline) => keysAreEquivalentJudge.AreKeysEquivalent(pipeline);

    private DetectLoaderPrimaryKeyFromKeysJob CreateDetectLoaderPrimaryKeyFromKeysJob(
        IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        return new DetectLoaderPrimaryKeyFromKeysJob(pipeline, copyLoaderKeysToPipelineKeysUpdater);
    }

    private IDetectLoaderPrimaryKeyFromPreviewJob CreateDetectLoaderPrimaryKeyFromPreviewJob(
        IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        return detectLoaderPrimaryKeyFromPreviewJobFactory.Create(
            model, pipeline, copyLoaderKeysToPipelineKeysUpdater, warehouseOperationContext, options);     
    }
    
    /// <summary>
    /// Keys-based jobs come first, followed by preview-based jobs.
    /// </summary>
    protected override IEnumerable<IJob> BootstrappedChildren => 
        DetectLoaderPrimaryKeyFromKeysJobs.Concat<IJob>(DetectLoaderPrimaryKeyFromPreviewJobs);

    protected override async Task PerformActionAsync(ILogger logger, CancellationToken cancellationToken)
    {
        var start = DateTime.Now;
        logger.Information("Starting key detection");
        // ConfigureAwait(false) lets the continuation and the completion log run without the
        // captured context.
        await base.PerformActionAsync(logger, cancellationToken).ConfigureAwait(false);
        logger.Information("Key detection completed in {TimeTaken}", DateTime.Now - start);
    }
}
