/*
 * Declares adding calculation settings to a step of a pipeline, either one at a time or as a
 * batch. The batch form takes an IEnumerable, so callers may pass any sequence, including a lazily
 * built one.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IAddCalculationUpdater
{
    void AddCalculation(IPipeline pipeline, IStep step, ICalculationSettings settings);
    void AddCalculations(IPipeline pipeline, IStep step, IEnumerable<ICalculationSettings> settings);
}
