/*
 * Exposes an aggregate step's aggregation template for editing, reading and writing it through the
 * settings object taken from the step at construction.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class AggregateStepViewModel : StepViewModel
{
    private readonly AggregateSettings _settings;

    public AggregateStepViewModel(IAggregateStep step) : base(step)
    {
        // The settings object is read from the step only once, and every later Template access
        // goes through this reference.
        _settings = step.AggregateSettings;
    }

    public AggregationTemplate Template
    {
        get => _settings.Template;
        set => _settings.Template = value;
    }

    public override StepType Kind => StepType.Aggregate;
}
