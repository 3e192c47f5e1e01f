/*
 * Rates calculation settings against cost criteria and returns true, false or null.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationCostEvaluator
    {
        bool? IsHeuristicallyExpensive(ICalculationSettings calculationSettings, CalculationCostCriteria costCriteria);
    }
}
