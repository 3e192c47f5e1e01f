/*
 * Narrows the cached dimensions of a data source to those for which the read-only model already
 * has a financial dimension pipeline, as judged by the pipeline resolver.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public class DynamicsNavExistingDimensionsProvider : IDynamicsNavExistingDimensionsProvider, IDynamicsNavAppliedDimensionsProvider
    {
        private readonly IReadOnlyModel _model;
        private IDynamicsNavDimensions _dimensionsProvider;
        private readonly IDynamicsNavFinancialDimensionPipelineResolver _dimensionPipelineResolver;

        public DynamicsNavExistingDimensionsProvider(IReadOnlyModel model, IDynamicsNavDimensions dimensionsProvider, IDynamicsNavFinancialDimensionPipelineResolver dimensionPipelineResolver)        
        {
            _model = model;
            _dimensionsProvider = dimensionsProvider;
            _dimensionPipelineResolver = dimensionPipelineResolver;
        }

        public async Task<IEnumerable<IDynamicsNavDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var dimensions = await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            // Where is deferred, so IsPipelineCreated runs only when the result is enumerated, and
            // again on each enumeration. The answer therefore reflects the model at that moment,
            // not at the time the task completed.
            return dimensions.Where(d => _dimensionPipelineResolver.IsPipelineCreated(_model, dataSource, d));
        }
    }
}
