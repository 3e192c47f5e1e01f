/*
 * Builds the child job for a preview run from the selected pipelines and data scripts.
 * CreateChildrenAsync gathers the scripts that modify a selected pipeline and the explicitly
 * selected scripts, keeps those whose preview is stale, and expands them with the pipelines into
 * the full dependency node set. It then makes one preview job group per pipeline and a processing
 * job per script, and wraps both in a single preview pipelines job. A WarehouseException while
 * building dependencies is stored rather than thrown, so no child job exists and
 * ChildrenCreationFailed is true. BootstrappedChildren yields nothing until CreateChildrenAsync
 * has set PreviewPipelinesJob.
 */
using Serilog;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Preview;

internal class BootstrappingPreviewPipelinesJob : AsyncBootstrappingJob, IBootstrappingPreviewPipelinesJob
{
    private readonly IReadOnlyModel _model;

    private readonly IReadOnlyList<IPipeline> _selectedPipelines;
    private readonly IReadOnlyList<IDataScript> _selectedDataScripts;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly IPreviewPipelinesJobFactory _previewPipelinesJobFactory;
    private readonly IWarehouseDataOperationsDependenciesProvider _warehouseDataOperationsDependenciesProvider;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IPreviewContextProvider _previewContextProvider;
    private readonly IPreviewPipelineJobGroupFactory _previewPipelineJobGroupFactory;
    private readonly IProcessScriptsJobFactory _processScriptsJobFactory;
    private readonly IWarehousePreviewStateLookup _warehousePreviewStateLookup;
    private readonly IHasPreviewTimeStamp _previewTimeStamp;

    /// <summary>
    /// Passed unchanged to every preview job group created for a pipeline.
    /// </summary>
    private readonly bool _useProcessedDataIfAvailable;

    public BootstrappingPreviewPipelinesJob(IReadOnlyModel model,
        IReadOnlyList<IPipeline> selectedPipelines, IReadOnlyList<IDataScript> selectedDataScripts,
        IWarehouseOperationContext warehouseOperationContext, IPreviewPipelinesJobFactory previewPipelinesJobFactory,
        IWarehouseDataOperationsDependenciesProvider warehouseDataOperationsDependenciesProvider,
        ITableIdGeneratorFactory tableIdGeneratorFactory, IPreviewContextProvider previewContextProvider,
        IPreviewPipelineJobGroupFactory previewPipelineJobGroupFactory,
        IProcessScriptsJobFactory processScriptsJobFactory, IWarehousePreviewStateLookup warehousePreviewStateLookup,
        IHasPreviewTimeStamp previewTimeStamp, bool useProcessedDataIfAvailable)
    {
        _model = model;
        _selectedPipelines = selectedPipelines;
        _selectedDataScripts = selectedDataScripts;
        _warehouseOperationContext = warehouseOperationContext;
        _previewPipelinesJobFactory = previewPipelinesJobFactory;
        _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _previewContextProvider = previewContextProvider;
        _previewPipelineJobGroupFactory = previewPipelineJobGroupFactory;
        _processScriptsJobFactory = processScriptsJobFactory;
        _warehousePreviewStateLookup = warehousePreviewStateLookup;
        _previewTimeStamp = previewTimeStamp;
        _useProcessedDataIfAvailable = useProcessedDataIfAvailable;
    }

    /// <summary>
    /// Reports Fail; the script processing jobs created below are also given JobErrorBehavior.Fail.
    /// </summary>
    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    protected override Task CreateChildrenAsync(ILogger logger, CancellationToken cancellationToken)
    {
        // Cancellation is checked once before any work; afterwards the token is only handed to the
        // stale-state checks and the job group factory.
        cancellationToken.ThrowIfCancellationRequested();
        IWarehouseOperationNodes warehouseOperationNodes;

        try
        {
            // Model scripts qualify when their modified pipelines share at least one item with the
            // selection. Selected scripts are appended without removing duplicates, so a script
            // that is both selected and modifying appears twice. ToList runs the stale lookup
            // inside the try, so a WarehouseException it throws is caught here instead of escaping
            // later.
            var dataScriptNodesToPreview = _model.DataScripts
                .Where(s =>
                    s.PipelinesModifiedByScript
                        .Intersect(_selectedPipelines)
                        .Any())
                .Concat(_selectedDataScripts)
                .Where(dataScript => _warehousePreviewStateLookup.IsPreviewStaleForScript(dataScript, cancellationToken))
                .ToList();
            // The provider expands the starting scripts and pipelines into every node they depend
            // on; the result's Pipelines and DataScripts drive both kinds of job below.
            warehouseOperationNodes = _warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(
                new WarehouseOperationNodes(dataScriptNodesToPreview, _selectedPipelines));
        }
        catch (WarehouseException ex)
        {
            // Setting Exception makes ChildrenCreationFailed true, and PreviewPipelinesJob stays
            // null, so BootstrappedChildren yields nothing.
            Exception = ex;
            logger.Warning(ex, "An error occurred whilst constructing dependencies to preview");

            return Task.CompletedTask;
        }

        // Built from the expanded pipeline set, so a dependency pipeline gets a job group even
        // when it was not selected.
        IReadOnlyList<IPreviewPipelineJobGroup> previewPipelineJobs =
            CreatePreviewPipelineJobs(warehouseOperationNodes.Pipelines, cancellationToken);

        // Script jobs get a table id generator for preview that is bound to the context's command
        // executor.
        IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs =
            _processScriptsJobFactory.CreateJobs(warehouseOperationNodes.DataScripts,
                _tableIdGeneratorFactory.CreateForPreview(_warehouseOperationContext.CommandExecutor),
                JobErrorBehavior.Fail);

        // Only assigned on the success path; consumers must handle it being null after a failure.
        PreviewPipelinesJob = _previewPipelinesJobFactory.CreateJob(previewPipelineJobs, processScriptJobs);

        return Task.CompletedTask;
    }

    private IReadOnlyList<IPreviewPipelineJobGroup> CreatePreviewPipelineJobs(
        IEnumerable<IPipeline> pipelines, CancellationToken cancellationToken) =>
        pipelines.Select(p => CreatePreviewPipelineJob(p, cancellationToken))
            .ToList();

    private IPreviewPipelineJobGroup CreatePreviewPipelineJob(IPipeline pipeline,
        CancellationToken cancellationToken) =>
        _previewPipelineJobGroupFactory.Create(pipeline, _warehouseOperationContext,
            _previewContextProvider.GetPreviewContext(pipeline), _warehousePreviewStateLookup, _previewTimeStamp,
            _model, _useProcessedDataIfAvailable, cancellationToken);

    protected override IEnumerable<IJob> BootstrappedChildren
    {
        get
        {
            if (PreviewPipelinesJob != null)
            {
                yield return PreviewPipelinesJob;
            }
        }
    }

    /// <summary>
    /// True only when dependency construction threw a WarehouseException; other exception types are
    /// not caught above.
    /// </summary>
    protected override bool ChildrenCreationFailed => Exception != null;

    public IPreviewPipelinesJob? PreviewPipelinesJob { get; private set; }

    public WarehouseException? Exception { get; private set; }
}
