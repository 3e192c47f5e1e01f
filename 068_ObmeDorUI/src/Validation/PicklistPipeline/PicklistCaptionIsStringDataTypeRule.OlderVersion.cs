/*
 * Warning rule that checks the picklist caption column, when one is configured, has a string data
 * type. Validate resolves the reference against the pipeline's own Schema and passes the resolved
 * column through SafeNullable to IsStringDataType. The message arguments resolve it against the
 * separately supplied table schema instead, falling back to an empty string for the column name.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Validation.Utilities;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Validation.PicklistPipeline
{
    class PicklistCaptionIsStringDataTypeRule : IValidationRule
    {
        private readonly IPipeline _pipeline;
        /// <summary>
        /// Needed to make code clearer when CaptionColumn isn't a column
        /// </summary>
        private readonly IPipelineTableSchema _pipelineSchema;

        public PicklistCaptionIsStringDataTypeRule(IValidationContext validationContext, IPipeline pipeline, IPipelineTableSchema pipelineSchema)
        {
            _pipeline = pipeline;
            _pipelineSchema = pipelineSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.PicklistCaptionIsStringDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Warning;

        public IStringFormatArguments MessageArguments
        {
            get
            {
                // A null CaptionColumn, a reference that does not resolve, or a null display name
                // each collapse to an empty first argument. The second argument is the pipeline's
                // display name.
                return new StringFormatArguments(
                _pipeline.PicklistConfiguration.CaptionColumn?.Resolve(_pipelineSchema)?.Name.Display.ToStringOrEmpty() ?? string.Empty,
                _pipeline.Name.Display.Value);
            }
        }

        public bool? Validate()
        {
            var columnReference = _pipeline.PicklistConfiguration.CaptionColumn;
            // With no caption column set the result is null rather than true or false.
            return columnReference == null
                ? default
                : columnReference.Resolve(_pipeline.Schema)
                .SafeNullable(IsStringDataType);
        }

        private static bool IsStringDataType(IColumn column)
        {
            // Only the StringDataType branch returns true. Whatever reaches the fallback delegate
            // returns false, which makes this rule's warning apply.
            return column.DataType.MatchSupportedEnumCaptionTypes(
                (StringDataType stringDataType) => true,
                () => false);
        }
    }
}
