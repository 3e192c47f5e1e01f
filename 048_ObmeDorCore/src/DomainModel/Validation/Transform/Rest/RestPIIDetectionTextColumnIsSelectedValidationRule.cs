/*
 * Reports an error when the PII detection configuration has no text input column selected, whether
 * or not a chosen one would resolve.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestPIIDetectionTextColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly PIIDetectionConfiguration _configuration;

        public RestPIIDetectionTextColumnIsSelectedValidationRule(IValidationContext validationContext,
            PIIDetectionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestPIIDetectionTextColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Only a null test on TextInputColumn. Matching it to the input schema is left to the
            // resolvable rule, and its data type to the data-type rule.
            return _configuration.TextInputColumn != null;
        }
    }
}
