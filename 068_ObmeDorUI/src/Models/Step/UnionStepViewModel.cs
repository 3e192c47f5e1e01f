/*
 * Presents a union step by exposing the id and display name of the pipeline it unions with, both
 * read from the step's union settings on each access.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.Step
{
    [UsedInTypeScript]
    public class UnionStepViewModel : StepViewModel
    {
        private readonly ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings.IHydratedUnionSettings _settings;

        public UnionStepViewModel(IUnionStep step) : base(step)
        {
            _settings = step.UnionSettings;
        }

        /// <summary>
        /// If UnionPipeline is null, the null-conditional access makes the expression null, and ??
        /// gives Guid.Empty.
        /// </summary>
        public Guid UnionPipelineId => ((ObmeDor.Core.DomainModel.IHasDomainId)_settings.UnionPipeline)?.Id.Value ?? default;

        /// <summary>
        /// Reads the pipeline name's value for the default culture.
        /// </summary>
        public string UnionPipelineName => _settings.UnionPipeline.Safe(p => p.Name.Display.DefaultCultureValue);

        public override StepType Kind => StepType.Union;
    }
}
