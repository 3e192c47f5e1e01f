/*
 * Sets the incremental override condition on a SQL calculation and marks it Untested, so that it
 * has to pass preview and validation again.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

[SingleInstance(As = new[] { typeof(ISetCalculatedColumnIncrementalOverrideConditionUpdater) })]
public class SetCalculatedColumnIncrementalOverrideConditionUpdater : ISetCalculatedColumnIncrementalOverrideConditionUpdater
{
    public void Update(SqlExpressionCalculationSettings calculation, string incrementalOverrideExpression)
    {
        // The expression is stored exactly as passed in, without any parsing or check.
        calculation.IncrementalOverrideCondition = incrementalOverrideExpression;

        // reset calc status to force preview and validation again.
        calculation.Status = CalculationStatus.Untested;
    }
}
