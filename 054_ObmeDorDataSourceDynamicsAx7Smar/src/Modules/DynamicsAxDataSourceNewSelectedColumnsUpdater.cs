/*
 * Links a pipeline updater candidate to reporting dimensions after new source columns are
 * selected, in three chained steps: chart of accounts, then financial dimensions, then org
 * hierarchies. The first two steps each return a candidate that is fed into the next step, so the
 * order of the calls determines what each linker receives.
 */
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.Modules
{
    public class DynamicsAxDataSourceNewSelectedColumnsUpdater
    {
        private readonly DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater chartOfAccountsUpdater;

        private readonly DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater financialDimensionsUpdater;

        private readonly DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater orgHierarchiesUpdater;


        public DynamicsAxDataSourceNewSelectedColumnsUpdater(DynamicsAx6And7ChartOfAccountsFkNewSelectedColumnsUpdater chartOfAccountsFkPipelineUpdater, DynamicsAx7FinancialDimensionsFkNewSelectedColumnsUpdater financialDimensionsFkPipelineUpdater, DynamicsAxOrgHierarchiesFkNewSelectedColumnsUpdater orgHierarchiesFkPipelineUpdater)
        {
            chartOfAccountsUpdater = chartOfAccountsFkPipelineUpdater;
            financialDimensionsUpdater = financialDimensionsFkPipelineUpdater;
            orgHierarchiesUpdater = orgHierarchiesFkPipelineUpdater;
        }

        /// <summary>
        /// selectedDimensions is passed to both the financial dimensions step and the org
        /// hierarchies step, while selectedOrgHierarchies is used only by the last step.
        /// </summary>
        public async Task UpdateForNewSelectedColumns(IDataSourcePipelineUpdaterCandidate candidate, IConfiguredDataSource dataSource, IDynamicsAxAppliedDimensionsProvider<DynamicsAx7Dimension> selectedDimensions, IDynamicsAxAppliedOrgHierarchiesProvider selectedOrgHierarchies, CancellationToken cancellationToken)
        {
            // The candidate is reassigned rather than reused, so each later step works on what the
            // earlier step returned and not on the original argument.
            candidate = await chartOfAccountsUpdater.LinkToChartOfAccounts(candidate, dataSource, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            candidate = await financialDimensionsUpdater.LinkToFinancialDimensions(candidate, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            // The value returned by the last step is not kept, so the method signals only
            // completion and not the final candidate.
            await orgHierarchiesUpdater.LinkToOrgHierarchies(candidate, dataSource, selectedDimensions, selectedOrgHierarchies, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
    }
}
