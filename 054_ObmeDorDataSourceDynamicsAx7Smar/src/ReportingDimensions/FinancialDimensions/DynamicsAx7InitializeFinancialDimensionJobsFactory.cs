/*
 * Creates initialization jobs for the data source's selected AX7 financial dimensions, one job per
 * dimension. Every job shares the same data source, pipeline factory and initializer. No metadata
 * has to be loaded, so the metadata job does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;
using Serilog;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions
{
    internal class DynamicsAx7InitializeFinancialDimensionJobsFactory : IInitializeDimensionJobsFactory
    {
        public DynamicsAx7InitializeFinancialDimensionJobsFactory(
            IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> dimensionsProvider,
            IConfiguredDataSource dataSource,
            IDynamicsAxFinancialDimensionPipelineFactory financialDimensionPipelineFactory,
            IDynamicsAxFinancialDimensionInitializer<DynamicsAx7Dimension> financialDimensionInitializer)
        {
            _dimensionsProvider = dimensionsProvider;
            _dataSource = dataSource;
            _financialDimensionPipelineFactory = financialDimensionPipelineFactory;
            _financialDimensionInitializer = financialDimensionInitializer;
        }
        
        /// <summary>
        /// Awaits the selected dimensions and wraps each one in a job; ToList builds all jobs at
        /// once. An empty selection yields an empty list.
        /// </summary>
        public async Task<IReadOnlyList<IInitializeDimensionJob>> CreateJobs(
            CancellationToken cancellationToken)
        {
            var selectedDimensions = await _dimensionsProvider
                    .GetSelectedDimensions(_dataSource, cancellationToken)
                    .ConfigureAwait(false);

            var jobs = selectedDimensions
                .Select(d => new DynamicsAxInitializeFinancialDimensionJob<DynamicsAx7Dimension>(
                    d,
                    _dataSource,
                    _financialDimensionPipelineFactory,
                    _financialDimensionInitializer))
                .ToList();

            return jobs;
        }

        /// <summary>
        /// Returns a new instance of the no-op metadata job on every call.
        /// </summary>
        public ILoadMetadataJob CreateLoadMetadataJob()
        {
            return new NoMetadataJob();
        }

        private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> _dimensionsProvider;
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsAxFinancialDimensionPipelineFactory _financialDimensionPipelineFactory;
        private readonly IDynamicsAxFinancialDimensionInitializer<DynamicsAx7Dimension> _financialDimensionInitializer;

        /// <summary>
        /// Placeholder metadata job: its action does nothing, its Metadata is null, and its error
        /// behaviour is Continue, so a failure does not stop the other jobs.
        /// </summary>
        private class NoMetadataJob : Job, ILoadMetadataJob
        {
            public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Continue;

            protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
            {
            }

            public string Metadata => null;
        }
    }
}
