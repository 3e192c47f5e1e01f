/*
 * Builds an IDataSourcePipelineUpdater for one pipeline, which links it to financial dimensions
 * and to organisation hierarchies. The factory holds the two shared foreign-key updaters. Each
 * Create call captures the pipeline, the data source and both selection providers in a new
 * wrapper. The wrapper's check consults the financial updater first and the hierarchy updater only
 * as a fallback. Its Update runs both linkings one after the other, financial first.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAx7FinancialDimensionsPipelineUpdaterFactory
    {
        public DynamicsAx7FinancialDimensionsPipelineUpdaterFactory(
            DynamicsAx7FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater,
            DynamicsAxOrgHierarchiesFkPipelineUpdater orgHierarchiesFkPipelineUpdater)
        {
            _financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
            _orgHierarchiesFkPipelineUpdater = orgHierarchiesFkPipelineUpdater;
        }

        /// <summary>
        /// Returns a new wrapper on each call, while the two updater instances are shared by all
        /// wrappers.
        /// </summary>
        public IDataSourcePipelineUpdater Create(
            IPipeline pipeline,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies)
        {
            return new UpdaterWrapper(
                pipeline,
                dataSource,
                selectedDimensions,
                selectedOrgHierarchies,
                _financialDimensionsFkPipelineUpdater,
                _orgHierarchiesFkPipelineUpdater);
        }

        /// <summary>
        /// Per-pipeline state for one update: the call arguments together with the two shared
        /// updaters.
        /// </summary>
        private class UpdaterWrapper : IDataSourcePipelineUpdater
        {
            public UpdaterWrapper(
                IPipeline pipeline,
                IConfiguredDataSource dataSource,
                IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> selectedDimensions,
                IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies,
                DynamicsAx7FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater,
                DynamicsAxOrgHierarchiesFkPipelineUpdater orgHierarchiesFkPipelineUpdater)
            {
                _pipeline = pipeline;
                _dataSource = dataSource;
                _selectedDimensions = selectedDimensions;
                _selectedOrgHierarchies = selectedOrgHierarchies;
                _financialDimensionsFkPipelineUpdater = financialDimensionsFkPipelineUpdater;
                _orgHierarchiesFkPipelineUpdater = orgHierarchiesFkPipelineUpdater;
            }

            /// <summary>
            /// Short-circuits on the financial result. If it is true, the method returns true
            /// without calling the hierarchy updater; only when it is false is the asynchronous
            /// hierarchy check awaited and its answer returned.
            /// </summary>
            public async Task<bool> ShouldUpdatePipeline(CancellationToken cancellationToken)
            {
                var shouldUpdatePipeline =
                    _financialDimensionsFkPipelineUpdater.ShouldUpdatePipeline(_pipeline, _dataSource);

                if (!shouldUpdatePipeline)
                {
                    // ConfigureAwait(false) lets the continuation run without the captured
                    // synchronization context.
                    shouldUpdatePipeline = await _orgHierarchiesFkPipelineUpdater
                        .ShouldUpdatePipeline<DynamicsAx7Dimension>(
                            _pipeline,
                            _dataSource,
                            _selectedDimensions,
                            _selectedOrgHierarchies,
                            cancellationToken).ConfigureAwait(false);
                }

                return shouldUpdatePipeline;
            }

            /// <summary>
            /// Update does not call ShouldUpdatePipeline itself, so both linkings run every time.
            /// If the financial linking throws, the await rethrows and the hierarchy linking is
            /// skipped.
            /// </summary>
            public async Task Update(CancellationToken cancellationToken)
            {
                await _financialDimensionsFkPipelineUpdater
                    .LinkToFinancialDimensions(_pipeline, _dataSource, _selectedDimensions, cancellationToken)
                    .ConfigureAwait(false);

                // Runs only after the financial linking has finished, and uses the same selected
                // dimensions plus the selected hierarchies.
                await _orgHierarchiesFkPipelineUpdater
                    .LinkToOrgHierarchies<DynamicsAx7Dimension>(
                        _pipeline,
                        _dataSource,
                        _selectedDimensions,
                        _selectedOrgHierarchies,
                        cancellationToken).ConfigureAwait(false);
            }

            private readonly IPipeline _pipeline;
            private readonly IConfiguredDataSource _dataSource;
            private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> _selectedDimensions;
            private readonly IDynamicsAxAppliedOrgHierarchiesProvider _selectedOrgHierarchies;
            private readonly DynamicsAx7FinancialDimensionsFkPipelineUpdater _financialDimensionsFkPipelineUpdater;
            private readonly DynamicsAxOrgHierarchiesFkPipelineUpdater _orgHierarchiesFkPipelineUpdater;
        }

        private readonly DynamicsAx7FinancialDimensionsFkPipelineUpdater _financialDimensionsFkPipelineUpdater;
        private readonly DynamicsAxOrgHierarchiesFkPipelineUpdater _orgHierarchiesFkPipelineUpdater;
    }
}
