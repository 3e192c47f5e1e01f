/*
 * Declares a factory that builds an IDataSourcePipelineUpdater from one candidate and a data
 * source. The updater is given two providers: one for the selected financial dimensions of type
 * TDimension and one for the selected org hierarchies.
 */
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions
{
    public interface IDynamicsAxFinancialDimensionsPipelineUpdaterFactory<TDimension>
        where TDimension : IDynamicsAxDimension
    {
        IDataSourcePipelineUpdater Create(IDataSourcePipelineUpdaterCandidate candidate,
            IConfiguredDataSource dataSource,
            IDynamicsAxAppliedDimensionsProvider<TDimension> selectedDimensions,
            IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies);
    }
}
