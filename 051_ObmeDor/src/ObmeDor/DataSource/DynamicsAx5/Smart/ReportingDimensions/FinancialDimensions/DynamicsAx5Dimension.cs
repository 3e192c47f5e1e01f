/*
 * Holds a financial dimension's code together with its display label, both fixed at construction.
 */
namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx5Dimension(DynamicsAx.Smart.ReportingDimensions.FinancialDimensions.DimensionCode code, string label)
{
    public DynamicsAx.Smart.ReportingDimensions.FinancialDimensions.DimensionCode Code { get; } = code;

    public string Label { get; } = label;
}
