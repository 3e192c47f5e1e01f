/*
 * Checks that the text column chosen for an OpenAI simple query resolves against the step's input
 * schema, and reports an error naming the column and the step when it does not.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAITextColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly OpenAISimpleQuery _simpleQuery;
        private readonly IPipelineTableSchema _inputSchema;

        public RestOpenAITextColumnIsResolvableValidationRule(IValidationContext validationContext,
            OpenAISimpleQuery simpleQuery,
            IPipelineTableSchema inputSchema)
        {
            _simpleQuery = simpleQuery;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestOpenAITextColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Expects a selected Parameter: the ! only silences the nullable warning, so reading this
        /// with no column selected dereferences null. The arguments are the column name, then the
        /// step name.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments((string)(TypedString)_simpleQuery.Parameter!.Name,
                ValidationContext.Step.Name);

        public bool? Validate()
        {
            // True only when Resolve finds the column in _inputSchema.
            return _simpleQuery.Parameter.SafeNullable(reference => reference.Resolve(_inputSchema) != null);
        }
    }
}
