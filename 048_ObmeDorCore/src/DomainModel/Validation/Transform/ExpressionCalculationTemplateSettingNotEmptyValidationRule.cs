/*
 * Validation rule that reports an expression setting of a calculation template as an error when
 * its expression text is empty.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class ExpressionCalculationTemplateSettingNotEmptyValidationRule : IValidationRule
    {
        private readonly IHydratedCalculationTemplateExpressionSetting _expression;

        public ExpressionCalculationTemplateSettingNotEmptyValidationRule(IHydratedCalculationTemplateExpressionSetting expression, IValidationContext validationContext)
        {
            _expression = expression;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.ExpressionCalculationTemplateSettingIsEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Returns true when the expression holds any non-whitespace text, and false for empty or
        /// whitespace-only text. The message has no arguments.
        /// </summary>
        public bool? Validate() => _expression.Expression.IsNotEmptyOrWhiteSpace();
    }
}
