/*
 * Reports an error when the sentiment analysis configuration has an empty subscription key, and
 * names only the step in the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestSentimentAnalysisSubscriptionKeyIsNotEmptyValidationRule : IValidationRule
    {
        private readonly SentimentAnalysisConfiguration _configuration;

        public RestSentimentAnalysisSubscriptionKeyIsNotEmptyValidationRule(
            IValidationContext validationContext,
            SentimentAnalysisConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestSentimentAnalysisSubscriptionKeyIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The message carries the step name and no column, because no column is involved in this
        /// check.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Tests the key alone through IsNotEmpty. The language service URL of the same
            // configuration type is checked by its own rule.
            return _configuration.SubscriptionKey.IsNotEmpty();
        }
    }
}
