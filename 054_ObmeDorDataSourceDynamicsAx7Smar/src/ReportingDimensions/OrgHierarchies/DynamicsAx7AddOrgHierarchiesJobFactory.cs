/*
 * Builds the job that adds the selected AX 7 organisation hierarchies to a data source and
 * refreshes the related dimensions and schemas. CreateAddOrgHierarchiesJob combines the selection
 * and the injected services into per-call helpers and passes them all to the generic
 * add-dimensions job factory, tagged with the org-hierarchy dimension type. Two nested wrappers
 * adapt factories that need the data source on every call to interfaces that lack that parameter,
 * by capturing it at construction. One existing-dimensions provider serves both the pipeline
 * updaters and the schema judge, and one selected-hierarchies provider serves both initialization
 * and updating.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;

#nullable enable
namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAx7AddOrgHierarchiesJobFactory
    {
        private readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver _financialDimensionPipelineResolver;
        private readonly IDynamicsAxOrgHierarchies _orgHierarchiesProvider;
        private readonly IDynamicsAxDimensions<DynamicsAx7Dimension> _dimensionsProvider;
        private readonly IReadOnlyModel _model;
        private readonly IDynamicsAxOrgHierarchyPipelineFactory _orgHierarchyPipelineFactory;
        private readonly DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory _supportingPipelinesUpdateJobFactory;
        private readonly DynamicsAxOrgHierarchiesPipelineUpdaterFactory _orgHierarchiesPipelineUpdaterFactory;
        private readonly DynamicsAx7ModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;

        public DynamicsAx7AddOrgHierarchiesJobFactory(
            IAddDimensionsJobFactory addDimensionsJobFactory,
            IDynamicsAx6And7FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            IDynamicsAxOrgHierarchies orgHierarchiesProvider,
            IDynamicsAxDimensions<DynamicsAx7Dimension> dimensionsProvider,
            IReadOnlyModel model,
            IDynamicsAxOrgHierarchyPipelineFactory orgHierarchyPipelineFactory,
            DynamicsAx7DimensionSupportingPipelinesUpdateJobFactory supportingPipelinesUpdateJobFactory,
            DynamicsAxOrgHierarchiesPipelineUpdaterFactory orgHierarchiesPipelineUpdaterFactory,
            DynamicsAx7ModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory)
        {
            this._addDimensionsJobFactory = addDimensionsJobFactory;
            this._financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            this._orgHierarchiesProvider = orgHierarchiesProvider;
            this._dimensionsProvider = dimensionsProvider;
            this._model = model;
            this._orgHierarchyPipelineFactory = orgHierarchyPipelineFactory;
            this._supportingPipelinesUpdateJobFactory = supportingPipelinesUpdateJobFactory;
            this._orgHierarchiesPipelineUpdaterFactory = orgHierarchiesPipelineUpdaterFactory;
            this._createPipelineJobsFactory = createPipelineJobsFactory;
        }

        /// <summary>
        /// selection holds org hierarchy ids. Every helper built here is new on each call and bound
        /// to this dataSource, so two returned jobs never share these helpers.
        /// </summary>
        public AddDimensionsJob CreateAddOrgHierarchiesJob(IConfiguredDataSource dataSource, IReadOnlyCollection<long> selection)
        {
            // Limits the injected hierarchy source to the ids in selection. This single instance
            // is shared by the initialization factory and the updater wrapper below, so both see
            // the same selection.
            var selectedOrgHierarchiesProvider = new DynamicsAxSelectedOrgHierarchiesProvider(_orgHierarchiesProvider, selection);
            // Combines the dimension provider with the financial dimension pipeline resolver. The
            // same instance also becomes the provider of DynamicsAx7ShouldRefreshSchemaJudge, so
            // the updaters and the refresh decision read selected dimensions the same way.
            var existingDimensionsProvider = new DynamicsAxExistingDimensionsProvider<DynamicsAx7Dimension>(_dimensionsProvider, _financialDimensionPipelineResolver);
            var initializeDimensionJobsFactory = new InitializeOrgHierarchyJobsFactory(selectedOrgHierarchiesProvider, dataSource, _orgHierarchyPipelineFactory);
            var readOnlyModelDependencyFirstPipelineSorter = new DependencyFirstPipelineSorter(_model);
            // The refresh-schemas job argument is built right away, while the arguments are
            // evaluated, before the add-dimensions factory is called.
            return this._addDimensionsJobFactory.CreateAddAndRefreshDimensionsJob(
                dataSource,
                new ModelInitializationCreatePipelineJobsWrapper(this._createPipelineJobsFactory, dataSource),
                initializeDimensionJobsFactory,
                new PipelineUpdaterFactoryWrapper(this._orgHierarchiesPipelineUpdaterFactory, dataSource, existingDimensionsProvider, selectedOrgHierarchiesProvider),
                readOnlyModelDependencyFirstPipelineSorter,
                this._supportingPipelinesUpdateJobFactory.CreateRefreshSchemasJob(dataSource),
                new DynamicsAx7ShouldRefreshSchemaJudge(dataSource, existingDimensionsProvider),
                SourceDimensionType.OrgHierarchy);
        }

        /// <summary>
        /// Adapts the synchronous AX 7 jobs factory to the async interface. The task is already
        /// complete, but the sequence inside it is still lazy, so the jobs are created only when
        /// the consumer enumerates it. The cancellation token is not used.
        /// </summary>
        private class ModelInitializationCreatePipelineJobsWrapper : IAsyncModelInitializationCreatePipelineJobsFactory
        {
            private readonly DynamicsAx7ModelInitializationCreatePipelineJobsFactory _innerFactory;
            private readonly IConfiguredDataSource _dataSource;

            public ModelInitializationCreatePipelineJobsWrapper(DynamicsAx7ModelInitializationCreatePipelineJobsFactory innerFactory, IConfiguredDataSource dataSource)
            {
                this._innerFactory = innerFactory;
                this._dataSource = dataSource;
            }

            public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(CancellationToken cancellation)
            {
                // Task.FromResult wraps the unevaluated iterator, so any exception from a job
                // factory surfaces during enumeration, not when this task is awaited.
                return Task.FromResult(_innerFactory.CreateJobs(this._dataSource));
            }
        }

        /// <summary>
        /// Lets the add-dimensions factory create an updater from only a pipeline. Each Create call
        /// supplies the captured data source, existing-dimensions provider and selected-hierarchies
        /// provider to the org-hierarchies updater factory.
        /// </summary>
        private class PipelineUpdaterFactoryWrapper : IDataSourcePipelineUpdaterFactory
        {
            private readonly DynamicsAxOrgHierarchiesPipelineUpdaterFactory _innerFactory;
            private readonly IConfiguredDataSource _dataSource;
            private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> _selectedDimensions;
            private readonly IDynamicsAxAppliedOrgHierarchiesProvider _selectedOrgHierarchies;

            public PipelineUpdaterFactoryWrapper(DynamicsAxOrgHierarchiesPipelineUpdaterFactory innerFactory, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> selectedDimensions, IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies)
            {
                this._innerFactory = innerFactory;
                this._dataSource = dataSource;
                this._selectedDimensions = selectedDimensions;
                this._selectedOrgHierarchies = selectedOrgHierarchies;
            }

            public IDataSourcePipelineUpdater Create(IPipeline pipeline)
            {
                return this._innerFactory.Create(pipeline, this._dataSource, this._selectedDimensions, this._selectedOrgHierarchies);
            }
        }
    }
}
