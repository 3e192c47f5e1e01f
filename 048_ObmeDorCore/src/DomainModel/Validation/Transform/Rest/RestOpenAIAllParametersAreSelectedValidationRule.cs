/*
 * Checks that every parameter column of an OpenAI advanced query resolves to a column in the
 * step's input schema, and reports an error with the step name if any does not.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAIAllParametersAreSelectedValidationRule : IValidationRule
    {
        private readonly OpenAIAdvancedQuery _advancedQuery;
        private readonly IPipelineTableSchema _inputSchema;

        public RestOpenAIAllParametersAreSelectedValidationRule(IValidationContext validationContext,
            OpenAIAdvancedQuery advancedQuery,
            IPipelineTableSchema inputSchema)
        {
            _advancedQuery = advancedQuery;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.RestOpenAIAllParametersAreSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Select is lazy and All stops at the first unresolved reference, so later parameters
            // are never resolved. An empty ParameterColumns yields true. Example: for a, b and c
            // where b does not resolve, a resolves, b yields null, the result is false and c is
            // never touched.
            return _advancedQuery.ParameterColumns
                                 .Select(ResolveParameterColumn)
                                 .All(NotNull);
        }

        /// <summary>
        /// Maps one reference to its column in _inputSchema through Safe. NotNull then tests the
        /// result.
        /// </summary>
        private IColumn? ResolveParameterColumn(ILocalColumnReference? parameter)
        {
            return parameter.Safe(reference => reference.Resolve(_inputSchema));
        }

        private static bool NotNull(IColumn? column)
        {
            return column is not null;
        }
    }
}
