/*
 * Builds an add-dimensions job for the DynamicsAx5 financial dimensions named in a string
 * selection. CreateJob wraps the selection in a selected-dimensions provider. It then adapts three
 * Ax5-specific factories, which take the data source and selection as arguments, to the generic
 * factory interfaces by capturing those values in private wrapper classes. The generic factory
 * also gets a dependency-first pipeline sorter over the model, a judge that never asks for a
 * schema refresh, and the Financial dimension type. Metadata loading is a job that does nothing.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx5AddFinancialDimensionsJobFactory(IModel model,
                                                 IDynamicsAx5Dimensions dimensionsProvider,
                                                 DynamicsAx5FinancialDimensionsPipelineUpdaterFactory pipelineUpdaterFactory,
                                                 IAddDimensionsJobFactory addDimensionsJobFactory,
                                                 DynamicsAx5ModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
                                                 DynamicsAx5InitializeFinancialDimensionJobsFactory initializeFinancialDimensionJobsFactory)
{
    private readonly IModel _model = model;

    private readonly IDynamicsAx5Dimensions _dimensionsProvider = dimensionsProvider;

    private readonly DynamicsAx5FinancialDimensionsPipelineUpdaterFactory
        _pipelineUpdaterFactory = pipelineUpdaterFactory;

    private readonly IAddDimensionsJobFactory _addDimensionsJobFactory = addDimensionsJobFactory;

    private readonly DynamicsAx5ModelInitializationCreatePipelineJobsFactory
        _createPipelineJobsFactory = createPipelineJobsFactory;

    private readonly DynamicsAx5InitializeFinancialDimensionJobsFactory _initializeFinancialDimensionJobsFactory = initializeFinancialDimensionJobsFactory;

    public AddDimensionsJob CreateJob(
        IConfiguredDataSource dataSource,
        IReadOnlyCollection<string> selection)
    {
        // This one instance is passed to both the initialize wrapper and the pipeline-updater
        // wrapper, so dimension initialization and pipeline updates work from the same selection.
        var selectedDimensions = new DynamicsAx5SelectedDimensionsProvider(_dimensionsProvider, selection);

        return _addDimensionsJobFactory.CreateAddDimensionsJob(dataSource,
            new ModelInitializationCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
            new InitializeFinancialDimensionsFactoryWrapper(_initializeFinancialDimensionJobsFactory, dataSource, selectedDimensions),
            new PipelineUpdaterFactoryWrapper(_pipelineUpdaterFactory, dataSource, selectedDimensions),
            new DependencyFirstPipelineSorter(_model),
            new NeverRefreshDataSourceSchemaJudge(),
            SourceDimensionType.Financial);
    }

    /// <summary>
    /// Lets the synchronous Ax5 pipeline-job factory serve where an async factory with no
    /// data-source argument is expected.
    /// </summary>
    private class ModelInitializationCreatePipelineJobsWrapper(
        DynamicsAx5ModelInitializationCreatePipelineJobsFactory innerFactory,
        IConfiguredDataSource dataSource) : IAsyncModelInitializationCreatePipelineJobsFactory
    {
        private readonly DynamicsAx5ModelInitializationCreatePipelineJobsFactory _innerFactory = innerFactory;

        private readonly IConfiguredDataSource _dataSource = dataSource;

        /// <summary>
        /// The inner factory runs synchronously and its result is wrapped in a completed task. The
        /// cancellation token is not passed on.
        /// </summary>
        public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellation) 
            => Task.FromResult(_innerFactory.CreateJobs(_dataSource));
    };

    /// <summary>
    /// Binds the data source and selected dimensions so the generic caller can request
    /// initialize-dimension jobs with only a cancellation token.
    /// </summary>
    private class InitializeFinancialDimensionsFactoryWrapper(
        DynamicsAx5InitializeFinancialDimensionJobsFactory innerFactory,
        IConfiguredDataSource dataSource,
        IDynamicsAx5AppliedDimensionsProvider selectedDimensions) : IInitializeDimensionJobsFactory
    {
        private readonly DynamicsAx5InitializeFinancialDimensionJobsFactory _innerFactory = innerFactory;

        private readonly IConfiguredDataSource _dataSource = dataSource;

        private readonly IDynamicsAx5AppliedDimensionsProvider _selectedDimensions = selectedDimensions;

        public Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(System.Threading.CancellationToken cancellationToken)
        {
            return _innerFactory.CreateJobs(_dataSource, _selectedDimensions, cancellationToken);
        }

        /// <summary>
        /// A new job is returned on each call. Its action is empty, its Metadata is null, and its
        /// ErrorBehavior is Continue.
        /// </summary>
        public ILoadMetadataJob CreateLoadMetadataJob() => new NoMetadataJob();

        private class NoMetadataJob : Job, ILoadMetadataJob
        {
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

            protected override void PerformAction(ILogger logger, System.Threading.CancellationToken cancellationToken)
            {
                
            }

            public string? Metadata => null;
        }
    }

    /// <summary>
    /// Binds the data source and selection so that each pipeline handed to Create gets an Ax5
    /// financial-dimension updater for that same selection.
    /// </summary>
    private class PipelineUpdaterFactoryWrapper(
        DynamicsAx5FinancialDimensionsPipelineUpdaterFactory innerFactory,
        IConfiguredDataSource dataSource,
        IDynamicsAx5AppliedDimensionsProvider selectedDimensions) : IDataSourcePipelineUpdaterFactory
    {
        private readonly DynamicsAx5FinancialDimensionsPipelineUpdaterFactory _innerFactory = innerFactory;

        private readonly IConfiguredDataSource _dataSource = dataSource;

        private readonly IDynamicsAx5AppliedDimensionsProvider _selectedDimensions = selectedDimensions;

        public IDataSourcePipelineUpdater Create(IPipeline pipeline)
        {
            return _innerFactory.Create(pipeline, _dataSource, _selectedDimensions);
        }
    }

    /// <summary>
    /// Always answers false, so the add-dimensions job is told not to refresh the data source
    /// schema for this data source.
    /// </summary>
    private class NeverRefreshDataSourceSchemaJudge : IShouldRefreshDataSourceSchemaJudge
    {
        public Task<bool> ShouldRefreshSchema(CancellationToken cancellation) => Task.FromResult(false);
    }
}
