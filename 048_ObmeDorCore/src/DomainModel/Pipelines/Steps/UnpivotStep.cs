/*
 * Exposes a step's unpivot settings, read from the supplied UnpivotStepState on each access, while
 * common step behaviour comes from the base Step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public class UnpivotStep : Step, IUnpivotStep
{
    private readonly UnpivotStepState _state;

    public UnpivotStep(UnpivotStepState            state,
                       ICommonStepImplementation commonStepImplementation) : base(commonStepImplementation)
    {
        _state = state;
    }

    public UnpivotSettings UnpivotSettings => _state.UnpivotSettings;
}
