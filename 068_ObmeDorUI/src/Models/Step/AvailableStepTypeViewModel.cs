/*
 * Pairs a step type with its localized name and description, which FromStepType reads from the
 * type itself.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public record AvailableStepTypeViewModel(StepType StepType, string Name, string Description)
{
    public static AvailableStepTypeViewModel FromStepType(StepType kind) =>
        new(kind, kind.GetLocalized(), kind.GetLocalizedDescription());
}
