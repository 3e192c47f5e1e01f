/*
 * Error-severity rule that passes when the calculation template parameter's value contains at
 * least one element; its message has no arguments.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculationParameterSettingIsSetValidationRule : IValidationRule
    {
        private readonly CalculationTemplateParameterSetting parameter;
        public CalculationParameterSettingIsSetValidationRule(IValidationContext validationContext, CalculationTemplateParameterSetting parameter)
        {
            this.parameter = parameter;
            ValidationContext = validationContext;
        }
        public Enum Code => ValidationCode.ParameterCalculationTemplateSettingParameterIsNotSet;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// An empty value returns false; the ! only silences the nullable warning and adds no null
        /// check before Any.
        /// </summary>
        public Boolean? Validate() => parameter.Value!.Any();
    }
}
