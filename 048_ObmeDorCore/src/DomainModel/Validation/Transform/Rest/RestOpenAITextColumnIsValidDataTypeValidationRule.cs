/*
 * Checks that the OpenAI simple query's text column, resolved against the input schema, has a data
 * type assignable to the one OpenAIRestSchema declares for its simple input column. On failure it
 * names the column and the step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestOpenAITextColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly OpenAISimpleQuery _simpleQuery;
        private readonly IPipelineTableSchema _inputSchema;

        public RestOpenAITextColumnIsValidDataTypeValidationRule(IValidationContext validationContext,
            OpenAISimpleQuery simpleQuery,
            IPipelineTableSchema inputSchema)
        {
            _simpleQuery = simpleQuery;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestOpenAITextColumnIsValidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Assumes Parameter is set, since the ! does not guard against a null dereference.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments((string)(TypedString)_simpleQuery.Parameter!.Name, ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Safe resolves the reference first, then SafeNullable applies the type test to the
            // resolved column. Unset or unresolvable columns are the concern of the selected and
            // resolvable rules.
            return _simpleQuery.Parameter.Safe(reference => reference.Resolve(_inputSchema))
                               .SafeNullable(IsValidDataType);
        }

        private static bool IsValidDataType(IColumn column)
        {
            // Asks whether the resolved column's type can be assigned to the schema's type, not
            // the reverse.
            return column.DataType.IsAssignableTo(OpenAIRestSchema.SimpleInputColumn.DataType);
        }
    }
}
