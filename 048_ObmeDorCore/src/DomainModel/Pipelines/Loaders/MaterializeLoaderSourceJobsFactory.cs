/*
 * Turns one pipeline into the jobs that copy its source data into staging, choosing the path by
 * the kind of its loader. CreateMaterializeJobs dispatches through the loader's Match. It wraps
 * the pipeline in a typed Pipeline<T> for the chosen branch, then either hands it to a sibling
 * factory or builds table-loader jobs itself. Table-loader jobs are produced lazily, one per data
 * supplier, each with its own materializer and materialization definition built from the
 * collaborators held in the fields. Nothing here is mutated: every job from one factory instance
 * shares the same collaborators, and the warehouse command executor is read when each job is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The materialize jobs of one pipeline, by its loader's kind (written from ProcessWarehouseJobFactory's call and the
/// per-kind factories beside it). A table loader gets one job per data supplier (each virtual supplier's companies or
/// tables); a query, date-settings or data-entry loader one job; a pipeline loader or warehouse query loader reads
/// the warehouse and has no source to materialize. The registration is by name (IX → X) and per resolve, as
/// ProcessWarehouseJobFactory's: the model and the warehouse operation are those of the run.
/// </summary>
public class MaterializeLoaderSourceJobsFactory : IMaterializeLoaderSourceJobsFactory
{
    /// <summary>
    /// The model of the run, handed unchanged to every table-loader definition and job.
    /// </summary>
    private readonly IReadOnlyModel _model;
    private readonly FromDataSourceQuerySourceJobsFactory _querySourceJobsFactory;
    private readonly FromDataEntrySourceJobsFactory _dataEntrySourceJobsFactory;
    /// <summary>
    /// This and the next field are used only for date-settings loaders, where they go into a
    /// FromDateSourceJobsFactory built anew on each call.
    /// </summary>
    private readonly FromDateSettingsLoaderSettingSummaryProvider _dateSettingsSummaryProvider;
    private readonly IRepositoryUpdatingDateSettingsMaterializer _dateSettingsMaterializer;
    private readonly IVirtualDataSuppliersProvider _virtualDataSuppliersProvider;
    private readonly IDataSuppliersProvider _dataSuppliersProvider;
    private readonly IFromDataSourceTableLoaderStreamTransformFactory _tableStreamTransformFactory;
    private readonly IFromDataSourceLoaderInitialStreamTransform _initialStreamTransform;
    private readonly IDataSupplierStagingTableIdProvider _dataSupplierStagingTableIdProvider;
    private readonly IDataSupplierMaterializationSettingSummaryProvider _dataSupplierSettingSummaryProvider;
    private readonly IDataSupplierParameterResolverFactory _dataSupplierParameterResolverFactory;
    private readonly IDataSourceDataFetcher _dataFetcher;
    private readonly IDataSourceDeletesFetcher _deletesFetcher;
    private readonly ISupportsDataSourceDeletesJudge _supportsDeletesJudge;
    private readonly IPublishedStagingIncrementalTablesRepositoryFactory _incrementalTablesRepositoryFactory;
    private readonly ISourceLoadPlanResolver _sourceLoadPlanResolver;
    private readonly IDataSourceMaterializer _dataSourceMaterializer;
    private readonly IStagingPreviewTablesRepositoryFactory _stagingPreviewTablesRepositoryFactory;
    /// <summary>
    /// Only its CommandExecutor is used, read each time a job or repository is built rather than
    /// kept in a field.
    /// </summary>
    private readonly IWarehouseOperationContext _warehouseOperationContext;
    private readonly ISourceLoadRepositoryFactory _sourceLoadRepositoryFactory;
    /// <summary>
    /// Builds, per pipeline and supplier, the repositories of that supplier's tables; only the
    /// staging table repository is taken from the result.
    /// </summary>
    private readonly TableRepositoryFactory _tableRepositoryFactory;
    private readonly IHasProcessTimestamp _hasProcessTimestamp;
    private readonly IDerivedSourceLoadSettingsProvider _derivedSourceLoadSettingsProvider;

    /// <summary>
    /// Stores every collaborator without checks, so a missing one shows only when the branch that
    /// uses it runs.
    /// </summary>
    public MaterializeLoaderSourceJobsFactory(IReadOnlyModel model,
        FromDataSourceQuerySourceJobsFactory querySourceJobsFactory,
        FromDataEntrySourceJobsFactory dataEntrySourceJobsFactory,
        FromDateSettingsLoaderSettingSummaryProvider dateSettingsSummaryProvider,
        IRepositoryUpdatingDateSettingsMaterializer dateSettingsMaterializer,
        IVirtualDataSuppliersProvider virtualDataSuppliersProvider, IDataSuppliersProvider dataSuppliersProvider,
        IFromDataSourceTableLoaderStreamTransformFactory tableStreamTransformFactory,
        IFromDataSourceLoaderInitialStreamTransform initialStreamTransform,
        IDataSupplierStagingTableIdProvider dataSupplierStagingTableIdProvider,
        IDataSupplierMaterializationSettingSummaryProvider dataSupplierSettingSummaryProvider,
        IDataSupplierParameterResolverFactory dataSupplierParameterResolverFactory,
        IDataSourceDataFetcher dataFetcher, IDataSourceDeletesFetcher deletesFetcher,
        ISupportsDataSourceDeletesJudge supportsDeletesJudge,
        IPublishedStagingIncrementalTablesRepositoryFactory incrementalTablesRepositoryFactory,
        ISourceLoadPlanResolver sourceLoadPlanResolver, IDataSourceMaterializer dataSourceMaterializer,
        IStagingPreviewTablesRepositoryFactory stagingPreviewTablesRepositoryFactory,
        IWarehouseOperationContext warehouseOperationContext, ISourceLoadRepositoryFactory sourceLoadRepositoryFactory,
        TableRepositoryFactory tableRepositoryFactory, IHasProcessTimestamp hasProcessTimestamp,
        IDerivedSourceLoadSettingsProvider derivedSourceLoadSettingsProvider)
    {
        _model = model;
        _querySourceJobsFactory = querySourceJobsFactory;
        _dataEntrySourceJobsFactory = dataEntrySourceJobsFactory;
        _dateSettingsSummaryProvider = dateSettingsSummaryProvider;
        _dateSettingsMaterializer = dateSettingsMaterializer;
        _virtualDataSuppliersProvider = virtualDataSuppliersProvider;
        _dataSuppliersProvider = dataSuppliersProvider;
        _tableStreamTransformFactory = tableStreamTransformFactory;
        _initialStreamTransform = initialStreamTransform;
        _dataSupplierStagingTableIdProvider = dataSupplierStagingTableIdProvider;
        _dataSupplierSettingSummaryProvider = dataSupplierSettingSummaryProvider;
        _dataSupplierParameterResolverFactory = dataSupplierParameterResolverFactory;
        _dataFetcher = dataFetcher;
        _deletesFetcher = deletesFetcher;
        _supportsDeletesJudge = supportsDeletesJudge;
        _incrementalTablesRepositoryFactory = incrementalTablesRepositoryFactory;
        _sourceLoadPlanResolver = sourceLoadPlanResolver;
        _dataSourceMaterializer = dataSourceMaterializer;
        _stagingPreviewTablesRepositoryFactory = stagingPreviewTablesRepositoryFactory;
        _warehouseOperationContext = warehouseOperationContext;
        _sourceLoadRepositoryFactory = sourceLoadRepositoryFactory;
        _tableRepositoryFactory = tableRepositoryFactory;
        _hasProcessTimestamp = hasProcessTimestamp;
        _derivedSourceLoadSettingsProvider = derivedSourceLoadSettingsProvider;
    }

    /// <summary>
    /// Match calls exactly one handler by loader kind, and the handlers must stay in the order
    /// Match takes them: table, query, date settings, data entry, then two kinds that produce no
    /// jobs. Each handler ignores the matched loader and rewraps the original pipeline. Only the
    /// table branch gets the cancellation token. The date-settings branch builds a new source-load
    /// repository on the current command executor on every call.
    /// </summary>
    public IEnumerable<IMaterializeSourceJob> CreateMaterializeJobs(IPipeline pipeline,
        ModelProcessOptions modelProcessOptions, ProcessOptions processOptions, CancellationToken cancellationToken) =>
        pipeline.Loader.Match(
            _ => CreateTableLoaderJobs(new Pipeline<IFromDataSourceTableLoader>(pipeline), modelProcessOptions,
                processOptions, cancellationToken),
            _ => _querySourceJobsFactory.CreateMaterializeJobs(new Pipeline<IFromDataSourceQueryLoader>(pipeline),
                modelProcessOptions, processOptions),
            _ => new FromDateSourceJobsFactory(
                    _sourceLoadRepositoryFactory.CreateRepository(_warehouseOperationContext.CommandExecutor),
                    processOptions, _dateSettingsSummaryProvider, _dateSettingsMaterializer)
                .CreateMaterializeJobs(new Pipeline<IFromDateSettingsLoader>(pipeline)),
            _ => _dataEntrySourceJobsFactory.CreateMaterializeJobs(new Pipeline<IFromDataEntryLoader>(pipeline),
                modelProcessOptions),
            _ => Array.Empty<IMaterializeSourceJob>(),
            _ => Array.Empty<IMaterializeSourceJob>());

    /// <summary>
    /// An iterator: none of this runs until the caller enumerates the result. Supplier lookups,
    /// cancellation and any provider exceptions therefore happen during enumeration, and
    /// enumerating twice repeats the lookup and builds new jobs.
    /// </summary>
    private IEnumerable<IMaterializeSourceJob> CreateTableLoaderJobs(IPipeline<IFromDataSourceTableLoader> pipeline,
        ModelProcessOptions modelProcessOptions, ProcessOptions processOptions, CancellationToken cancellationToken)
    {
        // Expands each virtual supplier into all of its data suppliers and fixes the list before
        // any job is yielded. For example, two virtual suppliers holding three and zero suppliers
        // give three jobs; no suppliers at all gives an empty sequence, not an error.
        var dataSuppliers = _virtualDataSuppliersProvider.GetVirtualDataSuppliers(pipeline.Loader)
            .SelectMany(ds => _dataSuppliersProvider.GetAllDataSuppliers(ds, cancellationToken))
            .ToList();
        foreach (var dataSupplier in dataSuppliers)
        {
            // Checked before each supplier's job is built, so cancelling stops the sequence
            // between jobs; jobs already yielded are unaffected.
            cancellationToken.ThrowIfCancellationRequested();
            // Each supplier gets its own materializer, bound to that supplier's staging table
            // repository, so the migration time it writes after a load lands on that supplier's
            // table.
            var dataSourceMaterializer = new RepositoryUpdatingDataSourceMaterializer(
                _dataSourceMaterializer,
                _stagingPreviewTablesRepositoryFactory,
                _warehouseOperationContext,
                _sourceLoadRepositoryFactory,
                _tableRepositoryFactory.Create(pipeline, dataSupplier, _warehouseOperationContext.CommandExecutor).StagingTableRepository,
                _hasProcessTimestamp);
            // The definition pairs the pipeline and supplier with the fetchers, stream transforms
            // and id and summary providers; the same parameter resolver factory also goes to the
            // job below.
            var materializationDefinition = new DataSupplierSourceTableMaterializationDefinition(_model, pipeline,
                dataSupplier, _tableStreamTransformFactory, _initialStreamTransform, _dataSupplierStagingTableIdProvider,
                _dataSupplierSettingSummaryProvider, _dataSupplierParameterResolverFactory, _dataFetcher, _deletesFetcher,
                _supportsDeletesJudge, _incrementalTablesRepositoryFactory);
            // One job per supplier, carrying both per-supplier objects plus the plan resolver and
            // the run's options.
            yield return new MaterializeFromDataSourceTableLoaderSourceJob(pipeline, dataSupplier, _model,
                materializationDefinition, _sourceLoadPlanResolver, modelProcessOptions, processOptions,
                dataSourceMaterializer, _dataSupplierParameterResolverFactory, _derivedSourceLoadSettingsProvider);
        }
    }
}
