using System.Collections.Generic;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
    /// <summary>
    /// How a chart-of-accounts account rolls up, as its JSON column stores it: the account numbers it totals and the
    /// account it is totalled into (null for a top account).
    /// </summary>
    public class HierarchyAccountRollup
    {
        public List<string> Children { get; set; } = new List<string>();

        public string CalculationParent { get; set; }
    }
}
