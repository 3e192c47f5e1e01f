/*
 * Exposes an ordinary mapping step, which reports its kind as StepType.Basic.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class MappingStepViewModel : StepViewModel
{
    public MappingStepViewModel(IStep step)
        : base(step)
    { }

    public override StepType Kind => StepType.Basic;
}
