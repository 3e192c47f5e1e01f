/*
 * Declares updating a SQL expression calculation's expression and its dependencies. Both are
 * nullable, so implementations receive null for either one.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ISetCalculatedColumnExpressionUpdater
{
    void Update(
        SqlExpressionCalculationSettings calculation,
        string? expression,
        IEnumerable<IPipelineReferenceState>? dependencies);
}
