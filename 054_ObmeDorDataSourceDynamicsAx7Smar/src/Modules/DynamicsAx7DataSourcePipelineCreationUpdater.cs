/*
 * Binds the shared AX 6 and 7 pipeline creation updater to DynamicsAx7Dimension and adds no
 * behaviour of its own. The constructor takes the AX 7 financial dimensions foreign key updater,
 * the shared chart of accounts, org hierarchy, source calendar and general updaters, and the
 * created-from-table judge. It forwards all seven to the base class unchanged.
 */
using ObmeDor.DataSource.DynamicsAx.Smart.SourceCalendars;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx.Smart.Modules;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.ModelUpdating;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Modules
{
    public class DynamicsAx7DataSourcePipelineCreationUpdater : DynamicsAx6And7DataSourcePipelineCreationUpdater<DynamicsAx7Dimension>
    {
        /// <summary>
        /// The only AX 7 specific dependency is the financial dimensions foreign key updater; every
        /// other parameter is a shared AX type. Forwarded arguments must keep the base
        /// constructor's order if this signature changes.
        /// </summary>
        public DynamicsAx7DataSourcePipelineCreationUpdater(DynamicsAx7FinancialDimensionsFkPipelineUpdater financialDimensionsFkPipelineUpdater, DynamicsAx6And7ChartOfAccountsFkPipelineUpdater chartOfAccountsFkPipelineUpdater, DynamicsAxOrgHierarchiesFkPipelineUpdater orgHierarchyPipelineUpdaterFactory, IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge, DynamicsAx6And7ChartOfAccountsPipelineUpdater chartOfAccountsPipelineUpdater, DynamicsAxDataSourcePipelineCreationUpdater dataSourcePipelineCreationUpdater, IDynamicsAxSourceCalendarsPipelineUpdater sourceCalendarsUpdater)
            : base(financialDimensionsFkPipelineUpdater, chartOfAccountsFkPipelineUpdater, orgHierarchyPipelineUpdaterFactory, pipelineCreatedFromTableJudge, chartOfAccountsPipelineUpdater, dataSourcePipelineCreationUpdater, sourceCalendarsUpdater)
        {
        }
    }
}
