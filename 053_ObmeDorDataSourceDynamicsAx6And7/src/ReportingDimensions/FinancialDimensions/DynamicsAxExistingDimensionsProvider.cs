// Written from its caller (054's DynamicsAx7DataSourceModelUpdater) and its org-hierarchy twin
// (DynamicsAxExistingOrgHierarchiesProvider): the dimensions a source reports that already have a pipeline.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// A dimension counts as selected exactly when the resolver reports a pipeline created for it
    /// in the data source.
    /// </summary>
    public class DynamicsAxExistingDimensionsProvider<TDimension> : IDynamicsAxAppliedDimensionsProvider<TDimension>
        where TDimension : IDynamicsAxDimension
    {
        private readonly IDynamicsAxDimensions<TDimension> _dimensionsProvider;
        private readonly IDynamicsAx6And7FinancialDimensionPipelineResolver _pipelineResolver;

        public DynamicsAxExistingDimensionsProvider(IDynamicsAxDimensions<TDimension> dimensionsProvider, IDynamicsAx6And7FinancialDimensionPipelineResolver pipelineResolver)
        {
            _dimensionsProvider = dimensionsProvider;
            _pipelineResolver = pipelineResolver;
        }

        /// <summary>
        /// Dimensions are fetched once and then filtered one by one. ToList runs the filter before
        /// returning, so the resolver is asked now, not on later enumeration. E.g. source
        /// dimensions A, B and C, with only B's pipeline created, give [B].
        /// </summary>
        public async Task<IEnumerable<TDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken) =>
            (await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false))
                .Where(d => _pipelineResolver.IsPipelineCreated(dataSource, d))
                .ToList();
    }
}
