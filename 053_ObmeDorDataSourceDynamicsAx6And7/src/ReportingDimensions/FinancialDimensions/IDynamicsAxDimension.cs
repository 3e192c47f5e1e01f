/*
 * Declares the read-only shape of one dimension: its DimensionCode, a name and a view name.
 */
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions
{
    public interface IDynamicsAxDimension
    {
        DimensionCode Code { get; }
        string Name { get; }
        string ViewName { get; }
    }
}
