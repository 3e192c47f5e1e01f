/*
 * Holds a parameter-type template setting for the view: its key, its value as a string, and the id
 * of its array group when it is nested in one.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.UI.Models.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;
using System;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public class ParameterCalculationTemplateSettingViewModel : ICalculationTemplateSettingViewModel
    {
        [CanBeNull]
        public string? Value { get; set; }

        public string? Key { get; set; }

        public Guid? GroupId { get; set; }

        public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Parameter;
    }
}
