/*
 * Narrows the cached dimensions of a data source to those whose code appears in the selection
 * given at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public class DynamicsNavSelectedDimensionsProvider : IDynamicsNavSelectedDimensionsProvider, IDynamicsNavAppliedDimensionsProvider
    {
        private IDynamicsNavDimensions _dimensionsProvider;

        private readonly IEnumerable<DynamicsNavDimensionCode> _selection;

        public DynamicsNavSelectedDimensionsProvider(IDynamicsNavDimensions dimensionsProvider, IReadOnlyCollection<DynamicsNavDimensionCode> selection)
        {
            _dimensionsProvider = dimensionsProvider;
            _selection = selection;
        }

        public async Task<IEnumerable<IDynamicsNavDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var dimensions = await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            // Filtering is deferred until enumeration. A dimension is kept if its Code equals any
            // selected code, and selected codes with no matching dimension are ignored.
            return dimensions.Where(d => _selection.Contains(d.Code));
        }
    }
}
