/*
 * Creates an add-dimensions job for financial dimensions, restricted to a caller-supplied
 * selection of dimension codes. CreateJob wraps the injected dimension source in a selection
 * filter and passes it, with fixed collaborators, to the shared add-dimensions job factory. The
 * collaborators are an adapter for the model initialization pipeline jobs, a financial dimension
 * initialization factory, an updater factory, a dependency-first sorter over the model, and a
 * judge that never requests a schema refresh. The nested classes exist to fit these pieces to the
 * interfaces the shared factory expects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;
using ObmeDor.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsBcCloudAddFinancialDimensionsJobFactory
    {
        public DynamicsBcCloudAddFinancialDimensionsJobFactory(
                IModel model, IAddDimensionsJobFactory addDimensionsJobFactory,
                IDynamicsBcCloudDimensions dimensionsProvider,
                IDynamicsBcCloudFinancialDimensionPipelineFactory
                        dimensionPipelineFactory,
                DynamicsBcCloudModelInitializationCreatePipelineJobsFactory createPipelineJobsFactory,
                IDimensionTableMappingsProvider dimensionTableMappingsProvider,
                IPipelineReferenceStateFactory pipelineReferenceStateFactory)
        {
            _model = model;
            _addDimensionsJobFactory = addDimensionsJobFactory;
            _dimensionsProvider = dimensionsProvider;
            _dimensionPipelineFactory = dimensionPipelineFactory;
            _createPipelineJobsFactory = createPipelineJobsFactory;
            _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
            _pipelineReferenceStateFactory = pipelineReferenceStateFactory;
        }

        public AddDimensionsJob CreateJob(IConfiguredDataSource dataSource, IReadOnlyCollection<string> selection)
        {
            // Each selected string becomes a dimension code. ToArray snapshots the selection, so
            // later changes to the caller's collection do not reach the job. Duplicate codes are
            // kept, and an empty selection lets no dimension through the filter.
            var dimensionsProvider = new DynamicsBcCloudSelectedDimensionsProvider(_dimensionsProvider,
                    selection.Select(s => new DynamicsBcCloudDimensionCode(s)).ToArray());

            return _addDimensionsJobFactory.CreateAddDimensionsJob(dataSource,
                    new ModelInitializationCreatePipelineJobsWrapper(_createPipelineJobsFactory, dataSource),
                    new DynamicsBcCloudInitializeFinancialDimensionJobsFactory(dimensionsProvider, dataSource,
                            _dimensionPipelineFactory, _dimensionTableMappingsProvider, _pipelineReferenceStateFactory),
                    new NullPipelineUpdaterFactory(), new DependencyFirstPipelineSorter(_model),
                    new NeverRefreshDataSourceSchemaJudge(),
                    SourceDimensionType.Financial);
        }

        private readonly IModel _model;
        private readonly IAddDimensionsJobFactory _addDimensionsJobFactory;
        private readonly IDynamicsBcCloudDimensions _dimensionsProvider;
        private readonly IDynamicsBcCloudFinancialDimensionPipelineFactory _dimensionPipelineFactory;
        private readonly DynamicsBcCloudModelInitializationCreatePipelineJobsFactory _createPipelineJobsFactory;
        private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
        private readonly IPipelineReferenceStateFactory _pipelineReferenceStateFactory;

        /// <summary>
        /// Always answers false, so the add-dimensions job is never told to refresh the data source
        /// schema.
        /// </summary>
        private class NeverRefreshDataSourceSchemaJudge : IShouldRefreshDataSourceSchemaJudge
        {
            public Task<bool> ShouldRefreshSchema(
                    CancellationToken cancellation)
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Adapts the synchronous inner factory to the async interface. The data source is bound at
        /// construction, because the interface method receives only a cancellation token.
        /// </summary>
        private class ModelInitializationCreatePipelineJobsWrapper
                : IAsyncModelInitializationCreatePipelineJobsFactory
        {
            public ModelInitializationCreatePipelineJobsWrapper(
                    DynamicsBcCloudModelInitializationCreatePipelineJobsFactory
                            innerFactory, IConfiguredDataSource dataSource)
            {
                _innerFactory = innerFactory;
                _dataSource = dataSource;
            }

            public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(
                    CancellationToken cancellationToken)
            {
                // The jobs are created synchronously and returned as an already-completed task.
                // The cancellation token is not consulted.
                return Task.FromResult(_innerFactory.CreateJobs(_dataSource));
            }

            private readonly DynamicsBcCloudModelInitializationCreatePipelineJobsFactory _innerFactory;
            private readonly IConfiguredDataSource                                       _dataSource;
        }

        private class NullPipelineUpdaterFactory : IDataSourcePipelineUpdaterFactory
        {
            /// <summary>
            /// Ignores the pipeline and returns a new NullDataSourcePipelineUpdater for every call.
            /// </summary>
            public IDataSourcePipelineUpdater Create(IPipeline pipeline)
            {
                return new NullDataSourcePipelineUpdater();
            }
        }
    }
}
