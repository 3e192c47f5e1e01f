/*
 * Reports an error when a calculation template column setting has no column chosen at all. It
 * looks only at the setting and never consults a schema.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class CalculationColumnSettingIsSetValidationRule : IValidationRule
    {
        private readonly CalculationTemplateColumnSetting _setting;

        public CalculationColumnSettingIsSetValidationRule(IValidationContext validationContext, CalculationTemplateColumnSetting setting)
        {
            _setting = setting;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ColumnCalculationTemplateSettingColumnIsNotSet;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Any over the setting's Value gives true when it holds a column and false when it is
        /// empty. Unlike the resolving rules, this result is never null.
        /// </summary>
        public bool? Validate()
            => _setting.Value.Any();
    }
}
