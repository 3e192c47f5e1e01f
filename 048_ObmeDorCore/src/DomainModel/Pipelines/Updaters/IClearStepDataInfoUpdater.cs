/*
 * Declares clearing data info for a supplied sequence of steps, or for every step of a pipeline.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IClearStepDataInfoUpdater
{
    void ClearStepDataInfo(IEnumerable<IStep> steps);
    void ClearAllStepsDataInfo(IPipeline pipeline);
}
