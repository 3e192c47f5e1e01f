/*
 * Reports an error when a SQL-expression calculation has an empty or whitespace-only expression.
 * Validate returns true only when the expression has visible text, and the message carries the
 * calculation's display name.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class CalculatedColumnHasExpressionValidationRule : IValidationRule
    {
        private readonly IHydratedSqlExpressionCalculationSettings _calculationSettings;

        public CalculatedColumnHasExpressionValidationRule(IValidationContext validationContext, IHydratedSqlExpressionCalculationSettings calculationSettings)
        {
            _calculationSettings = calculationSettings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.CalculationEmptyExpression;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(_calculationSettings.Name.Display);
        /// <summary>
        /// Text of only spaces or tabs fails the same way an empty expression does.
        /// </summary>
        public bool? Validate() => _calculationSettings.Expression.IsNotEmptyOrWhiteSpace();
    }
}
