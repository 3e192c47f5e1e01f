/*
 * Decides whether a Dynamics AX 6 data source's schema should be refreshed, based on which
 * dimensions are currently selected. The source and the dimension provider are fixed at
 * construction. Each check fetches the selection again and hands it to the shared AX judge.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

internal class DynamicsAx6ShouldRefreshSchemaJudge : IShouldRefreshDataSourceSchemaJudge
{
    private readonly IConfiguredDataSource dataSource;
    private readonly IDynamicsAxAppliedDimensionsProvider<DynamicsAx6Dimension> selectedDimensionsProvider;

    public DynamicsAx6ShouldRefreshSchemaJudge(IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx6Dimension> selectedDimensionsProvider)
    {
        this.dataSource = dataSource;
        this.selectedDimensionsProvider = selectedDimensionsProvider;
    }

    public async Task<bool> ShouldRefreshSchema(CancellationToken cancellationToken)
    {
        IEnumerable<DynamicsAx6Dimension> selectedDimensions = await selectedDimensionsProvider.GetSelectedDimensions(dataSource, cancellationToken)
                                                        .ConfigureAwait(continueOnCapturedContext: false);
        // A new shared judge is created on every call. Cast only re-types the AX 6 dimensions as
        // IDynamicsAxDimension, so the same selection is judged in the common form.
        return new ShouldRefreshDataSourceSchemaJudge().ShouldRefreshSchema(dataSource, selectedDimensions.Cast<IDynamicsAxDimension>());
    }
}
