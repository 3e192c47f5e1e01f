/*
 * Specializes the shared chart of accounts pipeline updater for AX 6 and 7 by naming NAME as the
 * account name column and MAINACCOUNTID as the account number column.
 */
using Autofac.AttributeExtensions;
using Pelvazo.Localization;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.ChartOfAccounts
{
    public class DynamicsAx6And7ChartOfAccountsPipelineUpdater : DynamicsAxChartOfAccountsPipelineUpdater
    {
        protected override string AccountNameColumn => "NAME";
        protected override string AccountNumberColumn => "MAINACCOUNTID";
    }
}
