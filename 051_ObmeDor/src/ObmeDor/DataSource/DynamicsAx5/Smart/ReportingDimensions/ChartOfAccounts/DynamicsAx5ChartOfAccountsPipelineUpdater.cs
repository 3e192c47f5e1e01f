using Autofac.AttributeExtensions;
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.ChartOfAccounts
{
    /// <summary> Refreshes the General Ledger Chart Of Accounts with data from an AX 5 data source. </summary>
    public class DynamicsAx5ChartOfAccountsPipelineUpdater : DynamicsAxChartOfAccountsPipelineUpdater
    {
        /// <inheritdoc cref="DynamicsAxChartOfAccountsPipelineUpdater.AccountNameColumn" />
        protected override string AccountNameColumn => "ACCOUNTNAME";

        /// <inheritdoc cref="DynamicsAxChartOfAccountsPipelineUpdater.AccountNumberColumn" />
        protected override string AccountNumberColumn => "ACCOUNTNUM";
    }
}
