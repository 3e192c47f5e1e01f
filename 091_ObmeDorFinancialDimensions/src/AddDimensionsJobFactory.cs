/*
 * Assembles an AddDimensionsJob for one configured data source out of sub-jobs that refresh the
 * source schema, initialize the model, initialize dimensions, load metadata, record the source
 * dimensions, optionally refresh supporting pipelines, and update dimension pipelines. The
 * injected model, cycle detector, pipeline reference state factory and cache invalidator are
 * passed into those sub-jobs. The per-call factories, the sorter and the schema judge come from
 * the caller, so one factory instance can build jobs for different data sources.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.FinancialDimensions;

/// <summary>
/// Each resolution of the interface gets its own instance.
/// </summary>
[InstancePerDependency(As = new[] { typeof(IAddDimensionsJobFactory) })]
public class AddDimensionsJobFactory : IAddDimensionsJobFactory
{
    private readonly IReadOnlyModel _model;
    private readonly IModelInitializationJobFactory _modelInitializationJobFactory;
    private readonly IDependencyCycleDetector _dependencyCycleDetector;
    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;
    private readonly ICacheInvalidator _cacheInvalidator;

    public AddDimensionsJobFactory(IReadOnlyModel model, IModelInitializationJobFactory modelInitializationJobFactory,
        IDependencyCycleDetector dependencyCycleDetector, IPipelineReferenceStateFactory pipelineReferenceStateFactory,
        ICacheInvalidator cacheInvalidator)
    {
        _model = model;
        _modelInitializationJobFactory = modelInitializationJobFactory;
        _dependencyCycleDetector = dependencyCycleDetector;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        _cacheInvalidator = cacheInvalidator;
    }

    // This is the add-only form: the same job as CreateAddAndRefreshDimensionsJob, but with null
    // in place of the supporting-pipelines refresh job.
    public AddDimensionsJob CreateAddDimensionsJob(IConfiguredDataSource dataSource,
        IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        IInitializeDimensionJobsFactory initializeDimensionJobsFactory,
        IDataSourcePipelineUpdaterFactory pipelineUpdaterFactory,
        IPipelineSorter pipelineSorter,
        IShouldRefreshDataSourceSchemaJudge shouldRefreshDataSourceSchemaJudge,
        string sourceDimensionType) =>
        CreateAddAndRefreshDimensionsJob(dataSource, createPipelineJobsFactory, initializeDimensionJobsFactory,
            pipelineUpdaterFactory, pipelineSorter, null, shouldRefreshDataSourceSchemaJudge, sourceDimensionType);

    public AddDimensionsJob CreateAddAndRefreshDimensionsJob(IConfiguredDataSource dataSource,
        IAsyncModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        IInitializeDimensionJobsFactory initializeDimensionJobsFactory,
        IDataSourcePipelineUpdaterFactory pipelineUpdaterFactory,
        IPipelineSorter pipelineSorter,
        DependencyCycleCheckingRefreshPipelinesSchemasJob refreshSupportingPipelinesJob,
        IShouldRefreshDataSourceSchemaJudge shouldRefreshDataSourceSchemaJudge,
        string sourceDimensionType)
    {
        // The same initialize and load-metadata instances go both to AddDimensionsJob and to
        // RecordSourceDimensionsJob. The recording job is therefore given exactly the objects the
        // add job holds; making separate ones for it would break that link.
        var initializeDimensionsJob = new InitializeDimensionsJob(initializeDimensionJobsFactory);
        var loadMetadataJob = initializeDimensionJobsFactory.CreateLoadMetadataJob();

        // The refresh-supporting-pipelines argument may be null when the job comes from
        // CreateAddDimensionsJob. The schema refresh job receives the judge that decides whether
        // to refresh and the cache invalidator. The pipeline update job gets a jobs factory built
        // from the caller's updater factory and sorter together with the shared model.
        return new AddDimensionsJob(dataSource, sourceDimensionType,
            new RefreshDataSourceSchemaJob(dataSource, shouldRefreshDataSourceSchemaJudge, _cacheInvalidator),
            _modelInitializationJobFactory.CreateJob(dataSource, createPipelineJobsFactory),
            initializeDimensionsJob,
            loadMetadataJob,
            new RecordSourceDimensionsJob(dataSource, sourceDimensionType, initializeDimensionsJob, loadMetadataJob, _pipelineReferenceStateFactory),
            refreshSupportingPipelinesJob,
            new UpdateDimensionPipelinesJob(new UpdatePipelineJobsFactory(pipelineUpdaterFactory, _model, dataSource, pipelineSorter), _model, _dependencyCycleDetector));
    }
}
