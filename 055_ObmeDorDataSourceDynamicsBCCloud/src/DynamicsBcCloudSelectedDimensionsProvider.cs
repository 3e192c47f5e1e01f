/*
 * Filters the dimensions from a wrapped dimension source down to those whose code is in a
 * selection fixed at construction. The same object serves as both the selected-dimensions and the
 * applied-dimensions provider.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsBcCloud.Smart;
using ObmeDor.DataSource.DynamicsBCCloud.Smart.Metadata;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart
{
    public class DynamicsBcCloudSelectedDimensionsProvider
            : IDynamicsBcCloudSelectedDimensionsProvider, IDynamicsBcCloudAppliedDimensionsProvider
    {
        public DynamicsBcCloudSelectedDimensionsProvider(
                IDynamicsBcCloudDimensions dimensionsProvider, IReadOnlyCollection<DynamicsBcCloudDimensionCode> selection)
        {
            _dimensionsProvider = dimensionsProvider;
            _selection = selection;
        }

        private readonly IReadOnlyCollection<DynamicsBcCloudDimensionCode> _selection;

        public async Task<IEnumerable<DynamicsBcCloudDimension>> GetSelectedDimensions(
                IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // Awaits the full dimension list, then filters it lazily: the Contains check runs only
            // when the result is enumerated, and each check scans the selection. An empty
            // selection yields an empty sequence.
            return (await
                    _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false)).Where(
                    d => _selection.Contains(d.Code));
        }

        private IDynamicsBcCloudDimensions _dimensionsProvider;
    }
}
