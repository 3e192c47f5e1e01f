/*
 * Builds the job that adds the user's selected financial dimensions to a data source and refreshes
 * the affected pipelines. CreateJob wraps the dimension list in a selection-filtered provider. It
 * hands that provider to the shared add-dimensions job factory, together with org hierarchy
 * lookup, pipeline creation, pipeline updating, dependency-first sorting and a schema refresh job.
 * The two nested wrappers bind the data source, and for updates the selections, into factories so
 * they fit interfaces that take fewer arguments.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// Collaborators arrive by injection and the class keeps no other state, so one instance can build
/// jobs for any number of data sources.
/// </summary>
public class DynamicsAx7AddFinancialDimensionsJobFactory
{
    private readonly IModel _model;
    private readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
    private readonly IDynamicsAxFinancialDimensionPipelineFactory _dimensionPipelineFactory;
    private readonly IDynamicsAxDimensions<DynamicsAx7Dimension> _dimensionsProvider;
    private readonly IDynamicsAxOrgHierarchies _orgHierarchiesProvider;
    private readonly IDynamicsAxOrgHierarchyPipelineResolver _orgHierarchyPipelineResolver;
    private readonly DynamicsAx7FinancialDimensionsPipelineUpdaterFactory _financialDimensionsPipelineUpdaterFactory;
    private readonly DynamicsAx7FinancialDimensionInitializer _financialDimensionInitializer;
    private readonly DynamicsAx7ModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;
    private readonly DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory _supportingPipelinesUpdateJobFactory;

    public DynamicsAx7AddFinancialDimensionsJobFactory(
        IModel model,
        IAddDimensionsJobFactory addDimensionsJobFactory,
        IDynamicsAxFinancialDimensionPipelineFactory dimensionPipelineFactory,
        IDynamicsAxDimensions<DynamicsAx7Dimension> dimensionsProvider,
        IDynamicsAxOrgHierarchies orgHierarchiesProvider,
        IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver,
        DynamicsAx7FinancialDimensionsPipelineUpdaterFactory financialDimensionsPipelineUpdaterFactory,
        DynamicsAx7FinancialDimensionInitializer financialDimensionInitializer,
        DynamicsAx7ModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
        DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory supportingPipelinesUpdateJobFactory)
    {
        _model = model;
        _addDimensionsJobFactory = addDimensionsJobFactory;
        _dimensionPipelineFactory = dimensionPipelineFactory;
        _dimensionsProvider = dimensionsProvider;
        _orgHierarchiesProvider = orgHierarchiesProvider;
        _orgHierarchyPipelineResolver = orgHierarchyPipelineResolver;
        _financialDimensionsPipelineUpdaterFactory = financialDimensionsPipelineUpdaterFactory;
        _financialDimensionInitializer = financialDimensionInitializer;
        _createPipelineJobsFactory = createPipelineJobsFactory;
        _supportingPipelinesUpdateJobFactory = supportingPipelinesUpdateJobFactory;
    }

    public AddDimensionsJob CreateJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
    {
        // One selection provider instance is shared by the dimension initializer factory, the
        // pipeline updater wrapper and the schema refresh judge, so all three work from the same
        // selection.
        DynamicsAxSelectedDimensionsProvider<DynamicsAx7Dimension> selectedDimensionsProvider =
            new(_dimensionsProvider, selection);
        DynamicsAxExistingOrgHierarchiesProvider orgHierarchiesProvider = new(_orgHierarchiesProvider, _orgHierarchyPipelineResolver);
        return _addDimensionsJobFactory.CreateAddAndRefreshDimensionsJob(
            dataSource,
            new ModelInitializationCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
            new DynamicsAx7InitializeFinancialDimensionJobsFactory(
                selectedDimensionsProvider,
                dataSource,
                _dimensionPipelineFactory,
                _financialDimensionInitializer),
            new PipelineUpdaterFactoryWrapper(_financialDimensionsPipelineUpdaterFactory, dataSource, selectedDimensionsProvider, orgHierarchiesProvider),
            new DependencyFirstPipelineSorter(_model),
            _supportingPipelinesUpdateJobFactory.CreateRefreshSchemasJob(dataSource),
            new DynamicsAx7ShouldRefreshSchemaJudge(dataSource, selectedDimensionsProvider),
            SourceDimensionType.Financial
        );
    }
        
    /// <summary>
    /// Adapts the synchronous DynamicsAx7 create-jobs factory to the async interface. The data
    /// source is fixed at construction, the cancellation token is ignored, and the jobs are
    /// returned in an already completed task.
    /// </summary>
    private class ModelInitializationCreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
    {
        private readonly DynamicsAx7ModelInitializationCreatePipelineJobsFactory _innerFactory;
        private readonly IConfiguredDataSource _dataSource;

        public ModelInitializationCreatePipelineJobsWrapper(DynamicsAx7ModelInitializationCreatePipelineJobsFactory innerFactory, IConfiguredDataSource dataSource)
        {
            _innerFactory = innerFactory;
            _dataSource = dataSource;
        }

        public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(System.Threading.CancellationToken cancellation)
        {
            // The inner CreateJobs runs on the calling thread, so any exception it throws surfaces
            // here rather than inside the returned task.
            return Task.FromResult<IEnumerable<ICreatePipelineJob>>(_innerFactory.CreateJobs(_dataSource));
        }
    }

    /// <summary>
    /// Lets the generic job ask for an updater by pipeline alone. On each call, the DynamicsAx7
    /// factory receives the bound data source, the selected dimensions and the existing org
    /// hierarchies.
    /// </summary>
    private class PipelineUpdaterFactoryWrapper : IDataSourcePipelineUpdaterFactory
    {
        private readonly DynamicsAx7FinancialDimensionsPipelineUpdaterFactory _innerFactory;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> _selectedDimensions;
        private readonly IDynamicsAxAppliedOrgHierarchiesProvider _selectedOrgHierarchies;
        public PipelineUpdaterFactoryWrapper(DynamicsAx7FinancialDimensionsPipelineUpdaterFactory innerFactory, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> selectedDimensions, IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies)
        {
            _innerFactory = innerFactory;
            _dataSource = dataSource;
            _selectedDimensions = selectedDimensions;
            _selectedOrgHierarchies = selectedOrgHierarchies;
        }
        public IDataSourcePipelineUpdater Create(ObmeDor.Core.DomainModel.Pipelines.IPipeline pipeline)
        {
            return _innerFactory.Create(pipeline, _dataSource, _selectedDimensions, _selectedOrgHierarchies);
        }
    }
}
