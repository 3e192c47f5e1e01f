/*
 * Holds an expression-type template setting for the view: the expression text, the pipeline
 * references it uses, its key and an optional array group id.
 */
using Pelvazo.Attributes;
using Pelvazo.Primitives;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.UI.Models.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using System;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public class ExpressionCalculationTemplateSettingViewModel : ICalculationTemplateSettingViewModel
    {

        /// <summary>
        /// null! only quiets nullability checks, so the creator must assign Tokens, as the factory
        /// does.
        /// </summary>
        public IEnumerable<PipelineReferenceViewModel> Tokens { get; set; } = null!;
        public string? Expression { get; set; }
        public string? Key { get; set; }
        public Guid? GroupId { get; set; }

        public CalculationTemplateSettingType Type { get; }
    }
}
