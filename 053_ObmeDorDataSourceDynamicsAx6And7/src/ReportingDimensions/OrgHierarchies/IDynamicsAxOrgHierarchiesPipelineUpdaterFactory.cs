/*
 * Builds a pipeline updater for one candidate, given the data source and providers for its applied
 * dimensions and applied organisation hierarchies. TDimension must implement IDynamicsAxDimension.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchiesPipelineUpdaterFactory<TDimension>
        where TDimension : ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions.IDynamicsAxDimension
    {
        IDataSourcePipelineUpdater Create(
            IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies);
    }
}
