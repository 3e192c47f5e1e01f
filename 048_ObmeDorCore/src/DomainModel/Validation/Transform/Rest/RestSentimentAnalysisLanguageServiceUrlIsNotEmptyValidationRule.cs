/*
 * Reports an error when the sentiment analysis configuration's language service URL is empty, with
 * the step name as the only message argument.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestSentimentAnalysisLanguageServiceUrlIsNotEmptyValidationRule : IValidationRule
    {
        /// <summary>
        /// Only LanguageServiceUrl is read from this configuration; the subscription key has a rule
        /// of its own.
        /// </summary>
        private readonly SentimentAnalysisConfiguration _configuration;

        public RestSentimentAnalysisLanguageServiceUrlIsNotEmptyValidationRule(
            IValidationContext validationContext,
            SentimentAnalysisConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestSentimentAnalysisLanguageServiceUrlIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Only emptiness is tested through IsNotEmpty; the value is not parsed or checked as a
            // URL here.
            return _configuration.LanguageServiceUrl.IsNotEmpty();
        }
    }
}
