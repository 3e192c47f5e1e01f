/*
 * Reports an error when the PII detection configuration's language service URL is empty, and gives
 * only the step name to the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestPIIDetectionLanguageServiceUrlIsNotEmptyValidationRule : IValidationRule
    {
        private readonly PIIDetectionConfiguration _configuration;

        public RestPIIDetectionLanguageServiceUrlIsNotEmptyValidationRule(IValidationContext validationContext,
            PIIDetectionConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        /// <summary>
        /// The subscription key of the same configuration type is checked by a separate rule.
        /// </summary>
        public Enum Code => ValidationCode.RestPIIDetectionLanguageServiceUrlIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Tests only emptiness through IsNotEmpty; nothing here parses the value as a URL or
            // checks its scheme.
            return _configuration.LanguageServiceUrl.IsNotEmpty();
        }
    }
}
