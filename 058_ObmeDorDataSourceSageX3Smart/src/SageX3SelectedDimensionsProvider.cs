/*
 * Restricts the SageX3 dimensions of a data source to a fixed set of codes given at construction.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3SelectedDimensionsProvider : ISageX3SelectedDimensionsProvider, ISageX3AppliedDimensionsProvider
    {
        private readonly ISageX3Dimensions _dimensionsProvider;
        private readonly IEnumerable<SageX3DimensionCode> _selection;

        public SageX3SelectedDimensionsProvider(ISageX3Dimensions dimensionsProvider, IReadOnlyCollection<SageX3DimensionCode> selection)
        {
            _dimensionsProvider = dimensionsProvider;
            _selection = selection;
        }

        public async Task<IEnumerable<SageX3Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            // The output follows the provider's order, not the selection's. Codes with no matching
            // dimension are dropped silently, and duplicate codes in the selection add nothing.
            // Filtering is deferred until the result is enumerated.
            return (await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false)).Where(d => _selection.Contains(d.Code));
        }
    }
}
