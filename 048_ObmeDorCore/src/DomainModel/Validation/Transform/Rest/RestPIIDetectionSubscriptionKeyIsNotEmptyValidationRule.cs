/*
 * Reports an error when the PII detection configuration has an empty subscription key, with the
 * step name as the only message argument.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestPIIDetectionSubscriptionKeyIsNotEmptyValidationRule : IValidationRule
    {
        /// <summary>
        /// Only SubscriptionKey is read from this configuration.
        /// </summary>
        private readonly PIIDetectionConfiguration _configuration;

        public RestPIIDetectionSubscriptionKeyIsNotEmptyValidationRule(
            IValidationContext validationContext,
            PIIDetectionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestPIIDetectionSubscriptionKeyIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Tests the key alone. The language service URL is checked by its own rule.
            return _configuration.SubscriptionKey.IsNotEmpty();
        }
    }
}
