/*
 * Error rule that checks the pipeline's primary key column, treated here as the picklist value
 * column, has an integer or string data type. Validate resolves the reference against the
 * pipeline's own Schema. The message resolves it against the supplied table schema to get a
 * display name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Picklists;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    class PicklistValueIsSupportedDataTypeRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        /// <summary>
        /// Needed to make code clearer when ValueColumnReference isn't a column
        /// </summary>
        private readonly IPipelineTableSchema _pipelineSchema;

        public PicklistValueIsSupportedDataTypeRule(IValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            _pipeline = pipeline;
            _pipelineSchema = pipelineSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PicklistValueIsSupportedDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // An unset reference, an unresolved column or a null display name all give an
                // empty first argument. The second argument is the pipeline's display name.
                var valueColumnName = _pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(_pipelineSchema)?.Name.Display;
                return new StringFormatArguments(
                valueColumnName != null ? (string)valueColumnName : string.Empty,
                _pipeline.Name.Display.Value);
            }
        }

        public bool? Validate()
        {
            var valueColumnReference = _pipeline.Analytics.PrimaryKeyColumnReference;
            // With no primary key reference the result is null; that case fails
            // PicklistPipelinePrimaryKeyRule as an error instead. Otherwise the resolved column
            // goes through SafeNullable to IsSupportedDataType.
            return valueColumnReference == null
                ? null
                : valueColumnReference.Resolve(_pipeline.Schema)
                .SafeNullable(IsSupportedDataType);
        }

        private static bool IsSupportedDataType(IColumn column)
        {
            // The IntegerDataType and StringDataType branches return true. Whatever reaches the
            // fallback delegate returns false and raises this rule's error.
            return column.DataType.MatchSupportedEnumValueTypes(
                (IntegerDataType integerDataType) => true,
                (StringDataType stringDataType) => true,
                () => false);
        }
    }
}
