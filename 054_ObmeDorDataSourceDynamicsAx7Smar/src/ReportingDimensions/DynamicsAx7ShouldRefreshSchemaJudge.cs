/*
 * Decides whether an AX 7 data source's schema needs a refresh, based on the dimensions currently
 * selected for it. ShouldRefreshSchema awaits the selection from the injected provider, passes it
 * with the data source to a new shared ShouldRefreshDataSourceSchemaJudge, and returns that
 * judge's answer unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensions;

#nullable enable
namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions
{
    internal class DynamicsAx7ShouldRefreshSchemaJudge : IShouldRefreshDataSourceSchemaJudge
    {
        private readonly IConfiguredDataSource _dataSource;
        private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> _dimensionsProvider;

        public DynamicsAx7ShouldRefreshSchemaJudge(IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> dimensionsProvider)
        {
            this._dataSource = dataSource;
            this._dimensionsProvider = dimensionsProvider;
        }

        public async Task<bool> ShouldRefreshSchema(CancellationToken cancellationToken)
        {
            // The provider is queried on every call, so no result is cached between calls.
            // ConfigureAwait(false) means the rest of the method does not resume on the captured
            // context.
            var selectedDimensions = await _dimensionsProvider.GetSelectedDimensions(_dataSource, cancellationToken).ConfigureAwait(false);
            ShouldRefreshDataSourceSchemaJudge dataSourceSchemaJudge = new ShouldRefreshDataSourceSchemaJudge();
            return dataSourceSchemaJudge.ShouldRefreshSchema(this._dataSource, selectedDimensions);
        }
    }
}
