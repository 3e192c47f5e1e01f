/*
 * Derives the foreign-key column name for a financial dimension from its numeric code.
 */
using ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx5.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsAx5FinancialDimensionFkNameGenerator : IDynamicsAx5FinancialDimensionFkNameGenerator
{
    /// <summary>
    /// Code 0 gives "DIMENSION". Code 2 gives "DIMENSION3_", since the number is the code plus one
    /// followed by an underscore.
    /// </summary>
    public string GetFkColumnName(DimensionCode dimensionCode) => (long) dimensionCode == 0 ? "DIMENSION" : $"DIMENSION{(long) dimensionCode + 1}_";
}
