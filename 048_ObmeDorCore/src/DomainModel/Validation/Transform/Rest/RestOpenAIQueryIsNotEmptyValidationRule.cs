/*
 * Reports an error on a step whose OpenAI advanced query text is empty, with the step name as the
 * only message argument.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAIQueryIsNotEmptyValidationRule : IValidationRule
    {
        private readonly OpenAIAdvancedQuery _advancedQuery;

        public RestOpenAIQueryIsNotEmptyValidationRule(IValidationContext validationContext,
            OpenAIAdvancedQuery advancedQuery)
        {
            _advancedQuery = advancedQuery;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestOpenAIQueryIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Checks only the query text. Its parameter columns are validated separately by the
            // all-parameters rule.
            return _advancedQuery.Query.IsNotEmpty();
        }
    }
}
