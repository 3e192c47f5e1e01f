/*
 * Reports an error when the question of an OpenAI simple query is empty, and names only the step
 * in the message.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAIQuestionIsNotEmptyValidationRule : IValidationRule
    {
        private readonly OpenAISimpleQuery _simpleQuery;

        public RestOpenAIQuestionIsNotEmptyValidationRule(IValidationContext validationContext,
            OpenAISimpleQuery simpleQuery)
        {
            _simpleQuery = simpleQuery;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestOpenAIQuestionIsNotEmpty;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Looks at the question text alone. The simple query's text column is covered by the
            // selected, resolvable and data-type rules.
            return _simpleQuery.Question.IsNotEmpty();
        }
    }
}
