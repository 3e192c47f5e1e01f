/*
 * Passes when the text input column chosen for an entity-recognition step resolves against the
 * input schema given at construction, meaning Resolve returns non-null. The column name and then
 * the step name form the message arguments.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionTextColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;
        private readonly IPipelineTableSchema _inputSchema;

        public RestEntityRecognitionTextColumnIsResolvableValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration, IPipelineTableSchema inputSchema)
        {
            _configuration = configuration;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionTextColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_configuration.TextInputColumn.Name,
            ValidationContext.Step.Name);

        public bool? Validate()
        {
            // The null test runs inside SafeNullable, so the result is a bool?; whether a column
            // was picked at all is checked by the separate TextColumnIsSelected rule.
            return _configuration.TextInputColumn.SafeNullable(reference => reference.Resolve(_inputSchema) != null);
        }
    }
}
