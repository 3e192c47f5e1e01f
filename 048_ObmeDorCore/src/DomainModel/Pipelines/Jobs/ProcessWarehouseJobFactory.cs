/*
 * Builds the job tree that processes the warehouse. It starts from the selected data scripts and
 * pipelines and, unless dependencies are excluded, widens them to every node they depend on. Each
 * pipeline becomes a group of jobs: source materialization, result materialization and step
 * materialization. ProcessOptions decides which parts exist: MigrateSourceData gates the source
 * jobs, and MaterializeResult gates the result, step and data-script jobs. Pipeline groups are
 * built in parallel but kept in name order. They are then combined with the data-script jobs into
 * a ProcessWarehouseJob, which is wrapped for activity logging. CreateJob is the only public entry
 * point and rebuilds everything from the current selections on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

internal class ProcessWarehouseJobFactory : IProcessWarehouseJobFactory
{
    private readonly ProcessOptions _processOptions;
    private readonly IActivityLoggingJobFactory _activityLoggingJobFactory;
    private readonly IPipelineWorker _pipelineWorker;
    private readonly IProcessScriptsJobFactory _processScriptsJobFactory;
    private readonly ISelectedPipelines _selectedPipelines;
    private readonly ISelectedDataScripts _selectedDataScripts;
    private readonly IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider _warehouseDataOperationsDependenciesProvider;
    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;
    private readonly IMaterializeLoaderSourceJobsFactory _materializeLoaderSourceJobsFactory;
    private readonly IHistoryTableMaterializer _historyTableMaterializer;
    private readonly IRestResultTableMaterializer _restResultTableMaterializer;
    private readonly IForecastingResultTableMaterializer _forecastingResultTableMaterializer;
    private readonly IPublishedStagingTablesRepositoryFactory _publishedStagingTablesRepositoryFactory;
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly ITableIdGeneratorFactory _tableIdGeneratorFactory;
    private readonly IPublishLoaderJobFactory _publishLoaderJobFactory;
    private readonly IReadOnlyModel _model;
    private readonly ILoaderDataSupplierIdsProvider _loaderDataSupplierIdsProvider;
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;
    private readonly IProcessTableIdGenerator _tableIdGenerator;

    public ProcessWarehouseJobFactory(
        ProcessOptions processOptions, IActivityLoggingJobFactory activityLoggingJobFactory, IPipelineWorker pipelineWorker,
        IProcessScriptsJobFactory processScriptsJobFactory, ISelectedPipelines selectedPipelines,
        ISelectedDataScripts selectedDataScripts,
        IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider warehouseDataOperationsDependenciesProvider,
        IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory,
        IMaterializeLoaderSourceJobsFactory materializeLoaderSourceJobsFactory, IHistoryTableMaterializer historyTableMaterializer,
        IRestResultTableMaterializer restResultTableMaterializer,
        IForecastingResultTableMaterializer forecastingResultTableMaterializer,
        IPublishedStagingTablesRepositoryFactory publishedStagingTablesRepositoryFactory,
        IWarehouseOperationContext warehouseOperationContext, ITableIdGeneratorFactory tableIdGeneratorFactory,
        IPublishLoaderJobFactory publishLoaderJobFactory,
        IReadOnlyModel model, ILoaderDataSupplierIdsProvider loaderDataSupplierIdsProvider,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge, DegreeOfParallelismSetting degreeOfParallelismSetting,
        IHasProcessTimestamp hasProcessTimestamp, IProcessTableIdGenerator tableIdGenerator)
    {
        _processOptions = processOptions;
        _activityLoggingJobFactory = activityLoggingJobFactory;
        _pipelineWorker = pipelineWorker;
        _processScriptsJobFactory = processScriptsJobFactory;
        _selectedPipelines = selectedPipelines;
        _selectedDataScripts = selectedDataScripts;
        _warehouseDataOperationsDependenciesProvider = warehouseDataOperationsDependenciesProvider;
        _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
        _materializeLoaderSourceJobsFactory = materializeLoaderSourceJobsFactory;
        _historyTableMaterializer = historyTableMaterializer;
        _restResultTableMaterializer = restResultTableMaterializer;
        _forecastingResultTableMaterializer = forecastingResultTableMaterializer;
        _publishedStagingTablesRepositoryFactory = publishedStagingTablesRepositoryFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _tableIdGeneratorFactory = tableIdGeneratorFactory;
        _publishLoaderJobFactory = publishLoaderJobFactory;
        _model = model;
        _loaderDataSupplierIdsProvider = loaderDataSupplierIdsProvider;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
        _hasProcessTimestamp = hasProcessTimestamp;
        _tableIdGenerator = tableIdGenerator;
    }

    /// <summary>
    /// Returns the activity-logging wrapper rather than the bare ProcessWarehouseJob. The node set
    /// is resolved once here, so the data-script list and the pipeline list always come from the
    /// same selection.
    /// </summary>
    public IProcessWarehouseJob CreateJob(CancellationToken cancellationToken)
    {
        IWarehouseOperationNodes allDependencyNodes;
        // With ExcludeDependencies off, the dependency provider returns the selection expanded
        // with its dependency nodes. With it on, exactly the selected scripts and pipelines are
        // processed.
        if (!_processOptions.ExcludeDependencies)
        {
            allDependencyNodes = _warehouseDataOperationsDependenciesProvider.GetAllDependencyNodes(new WarehouseOperationNodes(_selectedDataScripts, _selectedPipelines));
        }
        else
        {
            IWarehouseOperationNodes others = new WarehouseOperationNodes(_selectedDataScripts, _selectedPipelines);
            allDependencyNodes = others;
        }
        var warehouseOperationNodesWithDependencies = allDependencyNodes;

        // Both lists are built eagerly here, because ProcessPipelineJobs ends in ToArray.
        // Staging-table lookups and loader source job creation therefore happen while the job is
        // being built, not when it runs.
        var dataScripts = CreateDataScriptJobs(warehouseOperationNodesWithDependencies.DataScripts);
        var job = new ProcessWarehouseJob(
            ProcessPipelineJobs(warehouseOperationNodesWithDependencies.Pipelines, cancellationToken),
            dataScripts,
            _processOptions,
            _warehouseOperationWithDependenciesFactory,
            _degreeOfParallelismSetting,
            _tableIdGenerator);
        return _activityLoggingJobFactory.CreateProcessWarehouseJob(job);
    }

    /// <summary>
    /// Returns an empty list when MaterializeResult is off, so data scripts only get jobs when
    /// results are materialized. Otherwise every given script gets a job; all of them share one
    /// process-scoped table id generator, created once here, and use JobErrorBehavior.Fail.
    /// </summary>
    private IReadOnlyList<IProcessScriptJob<IDataScript>> CreateDataScriptJobs(IReadOnlyList<IDataScript> dataScripts)
    {
        if (!_processOptions.MaterializeResult)
        {
            IReadOnlyList<IProcessScriptJob<IDataScript>> others = Array.Empty<IProcessScriptJob<IDataScript>>();
            return others;
        }

        IReadOnlyList<IProcessScriptJob<IDataScript>> processScriptJobs = _processScriptsJobFactory.CreateJobs(dataScripts, _tableIdGeneratorFactory.CreateForProcess(),
            JobErrorBehavior.Fail);
        return processScriptJobs;
    }

    /// <summary>
    /// Sorts by default-culture display name, then runs CreateProcessPipelineJob in parallel up to
    /// the configured degree, which relies on the setting converting implicitly to int. AsOrdered
    /// keeps the result in sorted order despite parallel execution. For example, pipelines named B,
    /// A, C always yield groups for A, B, C in that order.
    /// </summary>
    private IReadOnlyList<ProcessPipelineJobGroup> ProcessPipelineJobs(
        IReadOnlyList<IPipeline> pipelines, CancellationToken cancellationToken) =>
        pipelines
            .OrderBy(p => p.Name.Display.DefaultCultureValue)
            .AsParallel()
            .AsOrdered()
            .WithDegreeOfParallelism(_degreeOfParallelismSetting)
            .Select(pipeline => CreateProcessPipelineJob(pipeline, cancellationToken))
            .ToArray();

    /// <summary>
    /// Runs on PLINQ worker threads, so the factories and materializers it reaches are called
    /// concurrently for different pipelines. The result job is null when results are not
    /// materialized.
    /// </summary>
    private ProcessPipelineJobGroup CreateProcessPipelineJob(IPipeline pipeline, CancellationToken cancellationToken)
    {
        IMaterializeResultJob? materializeResultJob = CreateMaterializeResultJob(pipeline);
        MaterializeSourceJobGroup materializeSourceJobGroup = CreateMaterializeSourceJobs(pipeline, cancellationToken);
        IReadOnlyList<IMaterializeStepJob> materializeStepJobs = CreateMaterializeStepJobs(pipeline);
        return new ProcessPipelineJobGroup(pipeline, materializeResultJob, materializeStepJobs, materializeSourceJobGroup);
    }

    /// <summary>
    /// Source materialization is skipped when migration is off. It is also skipped when
    /// SkipPreviouslyMigratedPipelines is on and every data supplier already has staging data.
    /// </summary>
    private MaterializeSourceJobGroup CreateMaterializeSourceJobs(IPipeline pipeline, CancellationToken cancellationToken)
    {
        if (!_processOptions.MigrateSourceData) return MaterializeSourceJobGroup.None;

        if (_processOptions.SkipPreviouslyMigratedPipelines && HasAllStagingData(pipeline, cancellationToken))
            return MaterializeSourceJobGroup.None;

        IPublishLoaderJob? publishLoaderJob = null;
        // A publish-loader job is added only when three things hold: the whole warehouse is not
        // being published, the pipeline loads from a data-source table, and that data source has
        // composite tables or company options.
        if (!_processOptions.PublishWarehouse && GetFromDataSourceTablePipeline(pipeline) is { } fromDataSorceTablePipeline &&
            DataSourceTablesHaveDataSuppliers(fromDataSorceTablePipeline))
            publishLoaderJob = _publishLoaderJobFactory.Create(fromDataSorceTablePipeline, _model.ModelProcessOptions);

        // Each loader source job is wrapped for activity logging. The optional publish job goes
        // into a Maybe, so the group holds it or nothing.
        var materializeSourceJobs = _materializeLoaderSourceJobsFactory
            .CreateMaterializeJobs(pipeline, _model.ModelProcessOptions, _processOptions, cancellationToken)
            .Select(_activityLoggingJobFactory.CreateMaterializeSourceJob).ToArray();
        return new MaterializeSourceJobGroup(MaybeEx.Maybe(publishLoaderJob), materializeSourceJobs);
    }

    /// <summary>
    /// Returns false when the resolved data source has no capabilities object. Otherwise returns
    /// true if it has composite tables or non-null company options.
    /// </summary>
    private static bool DataSourceTablesHaveDataSuppliers(
        IPipeline<IFromDataSourceTableLoader> pipeline)
    {
        Pelvazo.DataSource.Api.Metadata.Model.IDataSourceCapabilities dataSourceCapabilities = pipeline.Loader.DataSource.Resolve().Capabilities;
        return dataSourceCapabilities != null &&
            (dataSourceCapabilities.HasCompositeTables || dataSourceCapabilities.CompanyOptions is not null);
    }

    /// <summary>
    /// Creates one repository over the current command executor. For each data-supplier id of the
    /// loader, it checks whether that supplier's staging table has a last-modified time, and All
    /// stops at the first supplier without one. All is true on an empty id list, so a loader with
    /// no data suppliers counts as fully staged and its source jobs are skipped.
    /// </summary>
    private bool HasAllStagingData(IPipeline pipeline, CancellationToken cancellationToken)
    {
        var publishedStagingTablesRepository = _publishedStagingTablesRepositoryFactory.Create(_warehouseOperationContext.CommandExecutor);
        return _loaderDataSupplierIdsProvider
            .GetDataSupplierIds(pipeline.Loader, cancellationToken)
            .Select(dataSupplierId => new DataSupplierPipelinePublishedStagingTableRepository(
                new PipelinePublishedStagingTableRepository(pipeline, publishedStagingTablesRepository), dataSupplierId))
            .All(r => r.RetrieveStagingTableLastModifiedTime(cancellationToken).Any());
    }

    /// <summary>
    /// Match takes one lambda per step kind, in a fixed order. Only the eighth (history), eleventh
    /// (rest) and twelfth (forecasting) produce jobs; the others map to null and NotNull drops
    /// them. A pipeline with none of those steps therefore yields an empty array.
    /// </summary>
    private IReadOnlyList<IMaterializeStepJob> CreateMaterializeStepJobs(IPipeline pipeline)
    {
        if (!_processOptions.MaterializeResult) return Array.Empty<IMaterializeStepJob>();

        return pipeline.Steps
            .Select(s => s.Match<IMaterializeStepJob>(
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                _ => null,
                history => new MaterializeHistoryTableJob(pipeline, history, _historyTableMaterializer, _warehouseOperationContext),
                _ => null,
                _ => null,
                rest => new MaterializeRestResultTableJob(pipeline, rest, _restResultTableMaterializer, _warehouseOperationContext),
                forecasting => new MaterializeForecastingResultTableJob(pipeline, forecasting, _model, _hasProcessTimestamp, _forecastingResultTableMaterializer, _warehouseOperationContext)))
            .NotNull()
            .ToArray();
    }

    /// <summary>
    /// Returns null when MaterializeResult is off; otherwise returns a result job wrapped by the
    /// activity-logging factory.
    /// </summary>
    private IMaterializeResultJob? CreateMaterializeResultJob(IPipeline pipeline)
    {
        if (!_processOptions.MaterializeResult) return null;

        var materializeResultJob = new MaterializeResultJob(pipeline, _pipelineWorker, _pipelineEnforcesUniquenessJudge, _model);
        return _activityLoggingJobFactory.CreateMaterializeResultJob(materializeResultJob);
    }

    /// <summary>
    /// Only the first loader case, a data-source table loader, yields a typed view of the same
    /// pipeline. The other five cases return null, which the caller's property pattern treats as no
    /// publish job.
    /// </summary>
    private static IPipeline<IFromDataSourceTableLoader>? GetFromDataSourceTablePipeline(IPipeline pipeline) =>
        pipeline.Loader.Match<IPipeline<IFromDataSourceTableLoader>?>(
            tableLoader => new Pipeline<IFromDataSourceTableLoader>(pipeline),
            _ => null,
            _ => null,
            _ => null,
            _ => null,
            _ => null);
}
