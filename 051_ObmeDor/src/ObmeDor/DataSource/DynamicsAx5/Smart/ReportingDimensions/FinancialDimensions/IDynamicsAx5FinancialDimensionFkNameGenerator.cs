using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;


namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions
{
    /// <summary>
    /// What DynamicsAx5FinancialDimensionFkNameGenerator offers its callers (written from it).
    /// </summary>
    public interface IDynamicsAx5FinancialDimensionFkNameGenerator
    {
        string GetFkColumnName(DimensionCode dimensionCode);
    }
}
