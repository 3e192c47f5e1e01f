/*
 * Checks that the PII detection text input column, resolved against the step's input schema, has a
 * data type assignable to the one PIIDetectionRestSchema declares for its text input column. On
 * failure it names the column and the step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestPIIDetectionTextColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly PIIDetectionConfiguration _configuration;
        private readonly IPipelineTableSchema _inputSchema;

        public RestPIIDetectionTextColumnIsValidDataTypeValidationRule(IValidationContext validationContext,
            PIIDetectionConfiguration configuration,
            IPipelineTableSchema inputSchema)
        {
            _configuration = configuration;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestPIIDetectionTextColumnIsValidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Assumes TextInputColumn is set; the ! does not guard the dereference.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments((string)(TypedString)_configuration.TextInputColumn!.Name,
                ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Safe resolves the reference first, then SafeNullable hands the resolved column to
            // IsValidDataType. The selected and resolvable rules cover unset and unresolvable
            // columns.
            return _configuration.TextInputColumn.Safe(reference => reference.Resolve(_inputSchema))
                                 .SafeNullable(IsValidDataType);
        }

        private static bool IsValidDataType(IColumn column)
        {
            // Assignability is asked of the resolved column's type toward the schema type, not the
            // reverse.
            return column.DataType.IsAssignableTo(PIIDetectionRestSchema.TextInputColumn.DataType);
        }
    }
}
