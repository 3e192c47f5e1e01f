using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    /// <summary>
    /// Validation rule to check that a calculated column expression has been applied.
    /// Calculated Column Expression Not Applied
    /// </summary>
    internal class CalculatedColumnExpressionHasBeenAppliedValidationRule : IValidationRule
    {
        private readonly IHydratedCalculationSettings _settings;

        /// <summary>
        /// Initialises a new instance of the <see cref="CalculatedColumnExpressionHasBeenAppliedValidationRule" /> class.
        /// </summary>
        /// <param name="validationContext">Validation Context</param>
        /// <param name="calculationSettings">Transformation Settings</param>
        public CalculatedColumnExpressionHasBeenAppliedValidationRule(
            IValidationContext validationContext, IHydratedCalculationSettings calculationSettings)
        {
            _settings = calculationSettings;

            ValidationContext = validationContext;
        }

        /// <inheritdoc/>
        public Enum Code
        {
            get { return ValidationCode.CalculationExpressionNotApplied; }
        }

        /// <inheritdoc/>
        public IValidationContext ValidationContext { get; }

        /// <inheritdoc/>
        public Severity Severity
        {
            get { return Severity.Warning; }
        }

        /// <inheritdoc/>
        public IStringFormatArguments MessageArguments
        {
            get
            {
                return new StringFormatArguments(_settings.Name.Display);
            }
        }

        /// <inheritdoc/>
        public bool? Validate()
        {
            // A valid status passes and an untested one warns. An invalid status gives null, so
            // this rule stays silent and the invalid expression is left to other rules.
            return _settings.Status.Match(
                valid => true,
                untested => false,
                invalid => (bool?)null);
        }
    }
}
