/*
 * Lets callers that hold a plain pipeline use the candidate-based updater: each call wraps the
 * pipeline in a new DataSourcePipelineUpdaterCandidate and forwards it.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public abstract class DynamicsAx6And7FinancialDimensionsFkPipelineUpdater<TDimension>
            where TDimension : IDynamicsAxDimension
    {
        /// <summary>
        /// Holds the qualifying rules, the linking logic and the error handling that both public
        /// methods forward to.
        /// </summary>
        DynamicsAx6And7FinancialDimensionsFkNewSelectedColumnsUpdater<TDimension> innerUpdater;

        protected DynamicsAx6And7FinancialDimensionsFkPipelineUpdater(DynamicsAx6And7FinancialDimensionsFkNewSelectedColumnsUpdater<TDimension> innerUpdater)
        {
            this.innerUpdater = innerUpdater;
        }

        public bool ShouldUpdatePipeline(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            return innerUpdater.ShouldUpdatePipeline(new DataSourcePipelineUpdaterCandidate(pipeline), dataSource);
        }

        /// <summary>
        /// The updated candidate returned by the inner updater is discarded; the relationships and
        /// lookups it imports into the pipeline are the lasting effect, and errors are handled as
        /// in the inner updater.
        /// </summary>
        public async Task LinkToFinancialDimensions(IPipeline pipeline, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions, CancellationToken cancellationToken)
        {
            await innerUpdater.LinkToFinancialDimensions(new DataSourcePipelineUpdaterCandidate(pipeline), dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
        }
    }
}
