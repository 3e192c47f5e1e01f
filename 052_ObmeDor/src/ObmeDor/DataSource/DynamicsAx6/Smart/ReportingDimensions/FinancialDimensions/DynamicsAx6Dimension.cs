using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// A financial dimension of an AX 6 source (in no file; written from its callers: the summary builder
/// shows Code and Name, the shared AX 6/7 code reads the IDynamicsAxDimension members). Shaped as
/// DynamicsAx7Dimension, without the AX 7 value column.
/// </summary>
public class DynamicsAx6Dimension : IDynamicsAxDimension
{
    public DynamicsAx6Dimension(DimensionCode code, string name, string viewName)
    {
        Code = code;
        Name = name;
        ViewName = viewName;
    }

    public DimensionCode Code { get; }
    public string Name { get; }
    public string ViewName { get; }
}
