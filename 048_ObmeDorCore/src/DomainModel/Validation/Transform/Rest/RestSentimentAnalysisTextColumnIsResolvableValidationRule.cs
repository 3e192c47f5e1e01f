/*
 * Checks that the sentiment analysis text input column resolves against the step's input schema,
 * and reports an error naming the column and the step when it does not.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestSentimentAnalysisTextColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly SentimentAnalysisConfiguration _configuration;
        private readonly IPipelineTableSchema _inputSchema;

        public RestSentimentAnalysisTextColumnIsResolvableValidationRule(IValidationContext validationContext,
            SentimentAnalysisConfiguration configuration,
            IPipelineTableSchema inputSchema)
        {
            _configuration = configuration;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestSentimentAnalysisTextColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Assumes TextInputColumn is set: the ! only silences the nullable warning and does not
        /// prevent a null dereference. The column name comes first, the step name second.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments((string)(TypedString)_configuration.TextInputColumn!.Name,
                ValidationContext.Step.Name);

        public bool? Validate()
        {
            // True only when Resolve finds the column in _inputSchema.
            return _configuration.TextInputColumn.SafeNullable(reference => reference.Resolve(_inputSchema) != null);
        }
    }
}
