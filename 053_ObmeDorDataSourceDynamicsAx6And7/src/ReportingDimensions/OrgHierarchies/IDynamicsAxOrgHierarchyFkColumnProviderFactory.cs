/*
 * Declares a factory that builds an IDynamicsAxOrgHierarchyFkColumnProvider for a data source. It
 * takes a provider of the selected dimensions, and the generic method restricts that provider's
 * type to IDynamicsAxDimension types.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchyFkColumnProviderFactory
    {
        IDynamicsAxOrgHierarchyFkColumnProvider Create<TDimension>(IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions)
            where TDimension : IDynamicsAxDimension;
    }
}
