/*
 * Declares setting a SQL expression calculation's incremental override expression, which may be
 * null.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetCalculatedColumnIncrementalOverrideConditionUpdater
{
    void Update(
        SqlExpressionCalculationSettings calculation,
        string? incrementalOverrideExpression);
}
