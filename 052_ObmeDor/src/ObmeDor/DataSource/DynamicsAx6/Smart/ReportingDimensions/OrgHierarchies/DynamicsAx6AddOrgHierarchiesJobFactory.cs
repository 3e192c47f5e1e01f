/*
 * Assembles the job that adds organisation hierarchies as reporting dimensions for a Dynamics AX 6
 * data source. The method builds providers for the existing dimensions and the chosen hierarchies,
 * then passes them with several factories into the shared add-dimensions job factory. The two
 * nested wrappers bind the data source to inner factories whose methods need it on every call, so
 * they fit interfaces that do not pass it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using JetBrains.Annotations;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAx6AddOrgHierarchiesJobFactory
    {
        readonly IReadOnlyModel _model;
        readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
        readonly IDynamicsAx6And7FinancialDimensionPipelineResolver _financialDimensionPipelineResolver;
        readonly IDynamicsAxOrgHierarchies _orgHierarchiesProvider;
        readonly IDynamicsAxDimensions<DynamicsAx6Dimension> _dimensionsProvider;
        readonly IDynamicsAxOrgHierarchyPipelineFactory _orgHierarchyPipelineFactory;
        readonly DynamicsAxOrgHierarchiesPipelineUpdaterFactory _orgHierarchiesPipelineUpdaterFactory;
        readonly SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;

        public DynamicsAx6AddOrgHierarchiesJobFactory(IReadOnlyModel model, IAddDimensionsJobFactory addDimensionsJobFactory,
            IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IDynamicsAxOrgHierarchies orgHierarchiesProvider,
            IDynamicsAxDimensions<DynamicsAx6Dimension> dimensionsProvider,
            IDynamicsAxOrgHierarchyPipelineFactory orgHierarchyPipelineFactory,
            DynamicsAxOrgHierarchiesPipelineUpdaterFactory orgHierarchiesPipelineUpdaterFactory,
            SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory)
        {
            _model = model;
            _addDimensionsJobFactory = addDimensionsJobFactory;
            _financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            _orgHierarchiesProvider = orgHierarchiesProvider;
            _dimensionsProvider = dimensionsProvider;
            _orgHierarchyPipelineFactory = orgHierarchyPipelineFactory;
            _orgHierarchiesPipelineUpdaterFactory = orgHierarchiesPipelineUpdaterFactory;
            _createPipelineJobsFactory = createPipelineJobsFactory;
        }

        /// <summary>
        /// Every collaborator built here is new for this call, so no provider state carries over
        /// between jobs.
        /// </summary>
        [NotNull]
        public AddDimensionsJob CreateAddOrgHierarchiesJob(
            [NotNull] IConfiguredDataSource dataSource,
            [NotNull] [ItemNotNull] IReadOnlyCollection<long> selection)
        {
            // This provider is built from the dimensions provider and the pipeline resolver, not
            // from the selection. One instance is shared by the pipeline updater wrapper and the
            // schema refresh judge, so both work from the same dimension data.
            var selectedDimensions = new DynamicsAxExistingDimensionsProvider<DynamicsAx6Dimension>(_dimensionsProvider,
                _financialDimensionPipelineResolver);
            // The selection of ids is applied only here. The same provider feeds both the
            // hierarchy initialization jobs and the pipeline updaters, so both use the same set of
            // chosen hierarchies.
            var selectedOrgHierarchies = new DynamicsAxSelectedOrgHierarchiesProvider(_orgHierarchiesProvider, selection);
            // The final argument marks the dimensions this job adds as organisation hierarchies,
            // whereas the factories passed before it supply the jobs, the updaters, the ordering
            // and the schema check.
            return _addDimensionsJobFactory.CreateAddDimensionsJob(
                dataSource,
                new ModelInitializationCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
                new InitializeOrgHierarchyJobsFactory(selectedOrgHierarchies, dataSource, _orgHierarchyPipelineFactory),
                new PipelineUpdaterFactoryWrapper(_orgHierarchiesPipelineUpdaterFactory, dataSource, selectedDimensions,
                    selectedOrgHierarchies),
                new DependencyFirstPipelineSorter(_model),
                new DynamicsAx6ShouldRefreshSchemaJudge(dataSource, selectedDimensions),
                SourceDimensionType.OrgHierarchy
            );
        }

        /// <summary>
        /// Adapts the switching factory to the asynchronous interface, whose CreateJobs takes only
        /// a cancellation token, by supplying the data source captured at construction.
        /// </summary>
        class ModelInitializationCreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
        {
            readonly SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory _innerFactory;
            readonly IConfiguredDataSource _dataSource;

            public ModelInitializationCreatePipelineJobsWrapper(SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory innerFactory,
                IConfiguredDataSource dataSource)
            {
                _innerFactory = innerFactory;
                _dataSource = dataSource;
            }

            public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(System.Threading.CancellationToken cancellationToken)
            {
                // Returns the inner factory's task directly without awaiting it, so results and
                // exceptions pass through unchanged.
                return _innerFactory.CreateJobs(_dataSource, cancellationToken);
            }
        }

        /// <summary>
        /// Turns each pipeline into an updater by calling the org hierarchy updater factory with
        /// the captured data source and the two shared providers.
        /// </summary>
        class PipelineUpdaterFactoryWrapper : IDataSourcePipelineUpdaterFactory
        {
            readonly DynamicsAxOrgHierarchiesPipelineUpdaterFactory _innerFactory;
            readonly IConfiguredDataSource _dataSource;
            readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx6Dimension> _selectedDimensions;
            readonly IDynamicsAxAppliedOrgHierarchiesProvider _selectedOrgHierarchies;

            public PipelineUpdaterFactoryWrapper(DynamicsAxOrgHierarchiesPipelineUpdaterFactory innerFactory,
                IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx6Dimension> selectedDimensions,
                IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies)
            {
                _innerFactory = innerFactory;
                _dataSource = dataSource;
                _selectedDimensions = selectedDimensions;
                _selectedOrgHierarchies = selectedOrgHierarchies;
            }
            /// <summary>
            /// Each call creates a separate updater for the given pipeline. The generic argument
            /// fixes the dimension type to Dynamics AX 6, matching the dimensions provider.
            /// </summary>
            public IDataSourcePipelineUpdater Create(IPipeline pipeline)
            {
                return _innerFactory.Create<DynamicsAx6Dimension>(pipeline, _dataSource, _selectedDimensions, _selectedOrgHierarchies);
            }
        }
    }
}
