/*
 * Builds the job that adds financial dimensions to a Dynamics NAV data source by assembling
 * collaborators and handing them to the shared add-dimensions job factory. On each call, the
 * caller's dimension code strings become one selected-dimensions provider. The dimension
 * initialization factory reads from that provider, and on the legacy path the pipeline updater
 * reads from the same instance. CreateJob and CreateLegacyJob differ only in how create-pipeline
 * jobs are produced and in which updater existing pipelines receive. Both sort pipelines
 * dependency-first, tell the job not to refresh the source schema, and tag it as financial. The
 * nested classes adapt the injected factories to the interfaces the job factory expects by
 * capturing the data source.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.Utilities;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsNavAddFinancialDimensionsJobFactory
{
    private readonly IModel _model;
    private readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
    private readonly IDynamicsNavDimensions _dimensionsProvider;
    private readonly IDynamicsNavFinancialDimensionPipelineFactory _dimensionPipelineFactory;
    private readonly DynamicsNavFinancialDimensionsPipelineUpdaterFactory _financialDimensionsPipelineUpdaterFactory;
    private readonly DynamicsNavModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;
    private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
    private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

    public DynamicsNavAddFinancialDimensionsJobFactory(
        IModel model,
        IAddDimensionsJobFactory addDimensionsJobFactory,
        IDynamicsNavDimensions dimensionsProvider,
        IDynamicsNavFinancialDimensionPipelineFactory dimensionPipelineFactory,
        DynamicsNavFinancialDimensionsPipelineUpdaterFactory financialDimensionsPipelineUpdaterFactory,
        DynamicsNavModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        IDimensionTableMappingsProvider dimensionTableMappingsProvider,
        IPipelineReferenceStateFactory pipelineReferenceStateFactory)
    {
        _model = model;
        _addDimensionsJobFactory = addDimensionsJobFactory;
        _dimensionsProvider = dimensionsProvider;
        _dimensionPipelineFactory = dimensionPipelineFactory;
        _financialDimensionsPipelineUpdaterFactory = financialDimensionsPipelineUpdaterFactory;
        _createPipelineJobsFactory = createPipelineJobsFactory;
        _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
        _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
    }

    public AddDimensionsJob CreateJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
    {
        // Each selected string is wrapped in a DynamicsNavDimensionCode, so a selection of "DEPT"
        // and "AREA" gives a provider over two codes. ToArray takes a fixed copy of the codes when
        // the job is built, and an empty selection gives a provider with no codes.
        var selectedDimensions = new DynamicsNavSelectedDimensionsProvider(_dimensionsProvider, selection.Select(s => new DynamicsNavDimensionCode(s)).ToArray());
        
        // On this path, create-pipeline jobs come from the inner factory's synchronous CreateJobs.
        // NullPipelineUpdaterFactory hands every pipeline a NullDataSourcePipelineUpdater instead
        // of the financial dimensions updater.
        return _addDimensionsJobFactory.CreateAddDimensionsJob(
            dataSource,
            new ModelInitializationCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
            new DynamicsNavInitializeFinancialDimensionJobsFactory(
                _model,
                selectedDimensions,
                dataSource,
                _dimensionPipelineFactory,
                _dimensionTableMappingsProvider,
                _pipelineReferenceStateFactory),
            new NullPipelineUpdaterFactory(),
            new DependencyFirstPipelineSorter(_model),
            new NeverRefreshDataSourceSchemaJudge(),
            SourceDimensionType.Financial);
    }

    public AddDimensionsJob CreateLegacyJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
    {
        var selectedDimensions = new DynamicsNavSelectedDimensionsProvider(_dimensionsProvider, selection.Select(s => new DynamicsNavDimensionCode(s)).ToArray());
        
        // On this path, create-pipeline jobs come from the asynchronous CreateLegacyJobs. Each
        // pipeline's updater is built by DynamicsNavFinancialDimensionsPipelineUpdaterFactory.
        // That updater is bound to this data source and to the same selectedDimensions instance
        // given to the initialization factory, so both read the same codes.
        return _addDimensionsJobFactory.CreateAddDimensionsJob(
            dataSource,
            new ModelInitializationLegacyCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
            new DynamicsNavInitializeFinancialDimensionJobsFactory(
                _model,
                selectedDimensions,
                dataSource,
                _dimensionPipelineFactory,
                _dimensionTableMappingsProvider,
                _pipelineReferenceStateFactory),
            new PipelineUpdaterLegacyFactoryWrapper(
                _financialDimensionsPipelineUpdaterFactory,
                dataSource,
                selectedDimensions),
            new DependencyFirstPipelineSorter(_model),
            new NeverRefreshDataSourceSchemaJudge(),
            SourceDimensionType.Financial);
    }

    /// <summary>
    /// Adapts the inner factory's synchronous CreateJobs(dataSource) to the async interface by
    /// returning its result inside an already completed task. The inner call takes no cancellation
    /// token, so the token received here is not passed on.
    /// </summary>
    private class ModelInitializationCreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
    {
        private readonly DynamicsNavModelInitializationCreatePipelineJobsFactory _innerFactory;
        private readonly IConfiguredDataSource _dataSource;

        public ModelInitializationCreatePipelineJobsWrapper(DynamicsNavModelInitializationCreatePipelineJobsFactory innerFactory, IConfiguredDataSource dataSource)
        {
            _innerFactory = innerFactory;
            _dataSource = dataSource;
        }

        public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellationToken)
        {
            return Task.FromResult(_innerFactory.CreateJobs(_dataSource));
        }
    }

    /// <summary>
    /// Captures the data source so the job factory can call the asynchronous CreateLegacyJobs
    /// without knowing the source, and forwards the cancellation token unchanged.
    /// </summary>
    private class ModelInitializationLegacyCreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
    {
        private readonly DynamicsNavModelInitializationCreatePipelineJobsFactory _innerFactory;
        private readonly IConfiguredDataSource _dataSource;

        public ModelInitializationLegacyCreatePipelineJobsWrapper(DynamicsNavModelInitializationCreatePipelineJobsFactory innerFactory, IConfiguredDataSource dataSource)
        {
            _innerFactory = innerFactory;
            _dataSource = dataSource;
        }

        public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellationToken)
        {
            return _innerFactory.CreateLegacyJobs(_dataSource, cancellationToken);
        }
    }

    /// <summary>
    /// Binds the data source and the selected-dimensions provider so the job factory can ask for an
    /// updater with only a pipeline. Every Create call delegates to the inner factory with the same
    /// captured values.
    /// </summary>
    private class PipelineUpdaterLegacyFactoryWrapper : IDataSourcePipelineUpdaterFactory
    {
        private readonly DynamicsNavFinancialDimensionsPipelineUpdaterFactory _innerFactory;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsNavAppliedDimensionsProvider _selectedDimensions;

        public PipelineUpdaterLegacyFactoryWrapper(DynamicsNavFinancialDimensionsPipelineUpdaterFactory innerFactory, IConfiguredDataSource dataSource, IDynamicsNavAppliedDimensionsProvider selectedDimensions)
        {
            _innerFactory = innerFactory;
            _dataSource = dataSource;
            _selectedDimensions = selectedDimensions;
        }

        public IDataSourcePipelineUpdater Create(IPipeline pipeline)
        {
            return _innerFactory.Create(pipeline, _dataSource, _selectedDimensions);
        }
    }

    /// <summary>
    /// Returns a completed task holding false on every call, so the job built here is told not to
    /// refresh the data source schema.
    /// </summary>
    private class NeverRefreshDataSourceSchemaJudge : IShouldRefreshDataSourceSchemaJudge
    {
        public Task<bool> ShouldRefreshSchema(CancellationToken cancellation)
            => Task.FromResult(false);
    }

    /// <summary>
    /// Ignores the pipeline it is given and creates a new NullDataSourcePipelineUpdater on each
    /// call.
    /// </summary>
    private class NullPipelineUpdaterFactory : IDataSourcePipelineUpdaterFactory
    {
        public IDataSourcePipelineUpdater Create(IPipeline pipeline) => new NullDataSourcePipelineUpdater();
    }
}
