/*
 * Immutable value holder for one financial dimension: its code, its name, and the view and value
 * column that hold its values. The constructor stores each argument as given, without checks, so
 * nulls pass straight through.
 */
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx7.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx7Dimension : IDynamicsAxDimension
{
    public DynamicsAx7Dimension(
        DimensionCode code,
        string name,
        string viewName,
        string valueColumnName)
    {
        Code = code;
        Name = name;
        ViewName = viewName;
        ValueColumnName = valueColumnName;
    }

    public DimensionCode Code { get; }
    public string Name { get; }
    public string ViewName { get; }
    public string ValueColumnName { get; }
}
