/*
 * Narrows the full SageX3 dimension list to those whose financial dimension pipeline already
 * exists in the model. It fetches every dimension for the data source, then keeps only those for
 * which the resolver reports a created pipeline for this model and data source.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3ExistingDimensionsProvider : ISageX3ExistingDimensionsProvider, ISageX3AppliedDimensionsProvider
    {
        private readonly IReadOnlyModel _model;
        private readonly ISageX3Dimensions _dimensionsProvider;
        private readonly ISageX3FinancialDimensionPipelineResolver _dimensionPipelineResolver;

        public SageX3ExistingDimensionsProvider(IReadOnlyModel model, ISageX3Dimensions dimensionsProvider,
            ISageX3FinancialDimensionPipelineResolver dimensionPipelineResolver)
        {
            _model = model;
            _dimensionsProvider = dimensionsProvider;
            _dimensionPipelineResolver = dimensionPipelineResolver;
        }

        public async Task<IEnumerable<SageX3Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var all = await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            // Where is deferred, so the resolver runs only when the caller enumerates the result.
            // It runs again on each enumeration, which means the model's state at that moment
            // decides the outcome.
            return all.Where(d => _dimensionPipelineResolver.IsPipelineCreated(_model, dataSource, d));
        }
    }
}
