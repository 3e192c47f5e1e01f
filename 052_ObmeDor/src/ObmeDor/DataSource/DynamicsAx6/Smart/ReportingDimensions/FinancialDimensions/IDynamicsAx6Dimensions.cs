using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions.FinancialDimensions;

/// <summary>
/// The AX 6 dimensions a source reports (in no file; written from DynamicsAx6DataSourceSummaryDetailsBuilder,
/// which hands it to DynamicsAxExistingDimensionsProvider), as IDynamicsAx7Dimensions is for AX 7.
/// </summary>
public interface IDynamicsAx6Dimensions : IDynamicsAxDimensions<DynamicsAx6Dimension>
{
}
