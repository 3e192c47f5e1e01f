/*
 * Holds an enum-type template setting for the view: its key, the selected value as a string and,
 * when the setting sits inside an array group, that group's id.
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
    public class EnumCalculationTemplateSettingViewModel : ICalculationTemplateSettingViewModel
    {
        public string? Key { get; set; }
        public string? Value { get; set; }
        public Guid? GroupId { get; set; }
        public CalculationTemplateSettingType Type { get; } = CalculationTemplateSettingType.Enum;
    }
}
