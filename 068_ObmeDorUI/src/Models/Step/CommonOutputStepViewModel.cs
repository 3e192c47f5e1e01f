/*
 * Shows a common output step in the UI, giving the id and default-culture name of its selected
 * template.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class CommonOutputStepViewModel : StepViewModel
{
    private readonly Core.DomainModel.Pipelines.Transforms.Settings.IHydratedCommonOutputTransformSettings _settings;

    public CommonOutputStepViewModel(ICommonOutputStep step)
        : base(step)
    {
        // The settings object is captured at construction, and both template properties read from
        // it on every access.
        _settings = step.CommonOutputTransformSettings;
    }

    public override StepType Kind => StepType.CommonOutput;

    /// <summary>
    /// Both template properties are null when no template is set.
    /// </summary>
    public Guid? TemplateId => _settings.Template.Select(t => t.ResourceId).OrNullable();

    public string? TemplateName => _settings.Template.Select(t => t.Name.DefaultCultureValue).OrNull();
}
