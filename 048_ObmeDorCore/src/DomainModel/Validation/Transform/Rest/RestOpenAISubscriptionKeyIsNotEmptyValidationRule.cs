/*
 * Reports an error when the OpenAI configuration has an empty subscription key, with the step name
 * as the sole message argument.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAISubscriptionKeyIsNotEmptyValidationRule : IValidationRule
    {
        private readonly OpenAIConfiguration _configuration;

        public RestOpenAISubscriptionKeyIsNotEmptyValidationRule(
            IValidationContext validationContext,
            OpenAIConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestOpenAISubscriptionKeyIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message carries only the step name, because no column is involved in this check.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Passes the IsNotEmpty verdict through unchanged; nothing here checks the key's
            // format.
            return _configuration.SubscriptionKey.IsNotEmpty();
        }
    }
}
