/*
 * Holds two flags that decide which calculation kinds count as expensive.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
	public record CalculationCostCriteria
	(
		bool TreatAnalyticalAsExpensive,
		bool TreatIntensiveAsExpensive
	)
	{
	}
}
