/*
 * Reports an error when an OpenAI simple query has no text column selected at all, whether or not
 * a chosen one would resolve.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAITextColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly OpenAISimpleQuery _simpleQuery;

        public RestOpenAITextColumnIsSelectedValidationRule(IValidationContext validationContext,
            OpenAISimpleQuery simpleQuery)
        {
            _simpleQuery = simpleQuery;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestOpenAITextColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // A plain null test on Parameter. Whether the reference matches the input schema is
            // left to the resolvable rule.
            return _simpleQuery.Parameter != null;
        }
    }
}
