/*
 * Exposes a step's aggregate settings by reading them from the supplied AggregateStepState on each
 * access, while shared step behaviour is handed to the base Step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class AggregateStep : Step, IAggregateStep
{
    private readonly AggregateStepState _state;

    public AggregateStep(AggregateStepState            state,
                         ICommonStepImplementation commonStepImplementation) : base(commonStepImplementation)
    {
        _state = state;
    }

    public AggregateSettings AggregateSettings => _state.AggregateSettings;
}
