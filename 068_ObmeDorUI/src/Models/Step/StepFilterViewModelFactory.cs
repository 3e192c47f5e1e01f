/*
 * Builds a filter view model for a pipeline step from that step's filter settings and schema.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UI.Models.Step.Filter;

namespace ObmeDor.UI.Models.Step;

public class StepFilterViewModelFactory(IPipeline pipeline) : IStepFilterViewModelFactory
{
    public FilterViewModel Build(Guid stepId) =>
        new(pipeline[stepId].FilterSettings, pipeline[stepId].GetSchema());
}
