/*
 * Checks that the entity-recognition text input column, once resolved against the input schema,
 * has a data type assignable to the text input type declared by EntityRecognitionRestSchema.
 * Resolve and the type test are chained through Safe and SafeNullable, giving a bool? result.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;

using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rest
{
    internal class RestEntityRecognitionTextColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly EntityRecognitionConfiguration _configuration;
        private readonly IPipelineTableSchema _inputSchema;

        public RestEntityRecognitionTextColumnIsValidDataTypeValidationRule(IValidationContext validationContext, EntityRecognitionConfiguration configuration, IPipelineTableSchema inputSchema)
        {
            _configuration = configuration;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.RestEntityRecognitionTextColumnIsValidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_configuration.TextInputColumn.Name,
            ValidationContext.Step.Name);

        public bool? Validate()
        {
            // Resolve against _inputSchema first, then test the resolved IColumn; selection and
            // resolvability have their own rules in this folder.
            return _configuration.TextInputColumn
                .Safe(_ => _.Resolve(_inputSchema))
                .SafeNullable(IsValidDataType);
        }

        /// <summary>
        /// Assignability, not equality: the column's type only has to be assignable to the schema's
        /// declared text input type.
        /// </summary>
        private static bool IsValidDataType(IColumn column)
        {
            return column.DataType.IsAssignableTo(EntityRecognitionRestSchema.TextInputColumn.DataType);
        }
    }
}
