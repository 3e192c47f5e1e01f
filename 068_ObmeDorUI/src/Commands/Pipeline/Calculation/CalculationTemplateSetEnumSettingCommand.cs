/*
 * Writes the value of an enum-valued template setting, found by group and key through the base
 * class. The value is taken straight from the view model without conversion, and the write runs
 * inside the base class's validation runner.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;


namespace ObmeDor.UI.Commands.Pipeline.Calculation
{
    [UsedInTypeScript]
    public class CalculationTemplateSetEnumSettingCommand : CalculationTemplateSetSettingCommand
    {
        public CalculationTemplateSetEnumSettingCommand(IValidationRunner validationRunner, IPipeline pipeline) : base(validationRunner, pipeline)
        {
        }

        public EnumCalculationTemplateSettingViewModel Setting { get; set; }

        protected override void UpdateSetting()
        {
            var column = FindInGroup<CalculationTemplateEnumSetting>(Setting.GroupId, Setting.Key);
            column.Value = Setting.Value;
        }
    }
}
