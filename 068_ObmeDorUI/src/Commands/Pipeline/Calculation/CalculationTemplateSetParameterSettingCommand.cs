/*
 * Sets a parameter-valued template setting, found by group and key through the base class.
 */
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.UI.Models.Pipeline.Calculations;
using ObmeDor.UICommon.Validation;


namespace ObmeDor.UI.Commands.Pipeline.Calculation
{
    [UsedInTypeScript]
    public class CalculationTemplateSetParameterSettingCommand : CalculationTemplateSetSettingCommand
    {
        public CalculationTemplateSetParameterSettingCommand(IValidationRunner validationRunner, IPipeline pipeline) : base(validationRunner, pipeline)
        {
        }

        public ParameterCalculationTemplateSettingViewModel Setting { get; set; }

        protected override void UpdateSetting()
        {
            var column = FindInGroup<CalculationTemplateParameterSetting>(Setting.GroupId, Setting.Key);
            // The raw string from the view model is wrapped as an optional value and mapped to a
            // ParameterName. The setting therefore stores a ParameterName rather than the plain
            // text.
            column.Value = MaybeEx.Maybe(Setting.Value).Select(v => new ParameterName(v));
        }
    }
}
