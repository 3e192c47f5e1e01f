/*
 * Turns one step into a StepSnapshot value through a single method.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IStepSnapshotter
    {
        StepSnapshot TakeSnapshot(IStep step);
    }
}
