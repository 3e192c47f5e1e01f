/*
 * Gives every step view model its id and name from the wrapped step, and each subclass supplies
 * the kind.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public abstract class StepViewModel
{
    private readonly IStep _step;

    protected StepViewModel(IStep step)
    {
        _step = step;
    }

    public abstract StepType Kind { get; }

    public Guid Id => _step.Id;

    public string Name
    {
        get => _step.Name;
        // Setting Name writes straight through to the wrapped step.
        set => _step.Name = value;
    }
}
