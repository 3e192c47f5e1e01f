// Written from its caller (054's DynamicsAx7AddFinancialDimensionsJobFactory) and NAV's twin
// (DynamicsNavSelectedDimensionsProvider): the source's dimensions the user picked, by the encoded code the
// dimension view models carry as their id.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsAxSelectedDimensionsProvider<TDimension> : IDynamicsAxAppliedDimensionsProvider<TDimension>
        where TDimension : IDynamicsAxDimension
    {
        private readonly IDynamicsAxDimensions<TDimension> _dimensionsProvider;
        private readonly IReadOnlyCollection<string> _selection;

        public DynamicsAxSelectedDimensionsProvider(IDynamicsAxDimensions<TDimension> dimensionsProvider, IReadOnlyCollection<string> selection)
        {
            _dimensionsProvider = dimensionsProvider;
            _selection = selection;
        }

        public async Task<IEnumerable<TDimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            var dimensions = await _dimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            return dimensions.Where(d => _selection.Contains(d.Code.Encode()));
        }
    }
}
