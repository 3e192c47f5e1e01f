/*
 * Reports an error when the sentiment analysis configuration has no text input column selected,
 * whether or not a chosen one would resolve.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestSentimentAnalysisTextColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly SentimentAnalysisConfiguration _configuration;

        public RestSentimentAnalysisTextColumnIsSelectedValidationRule(IValidationContext validationContext,
            SentimentAnalysisConfiguration configuration)
        {
            _configuration = configuration;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestSentimentAnalysisTextColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // A plain null test on TextInputColumn. Schema matching and data type are checked by
            // the resolvable and data-type rules.
            return _configuration.TextInputColumn != null;
        }
    }
}
