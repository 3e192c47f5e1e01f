/*
 * Error-level rule that, when picklists are enabled for a pipeline, checks that the caption column
 * has a string data type. The configured caption column is used if there is one; otherwise the
 * primary key column is checked in its place. The supported-type helper decides what counts as a
 * string caption type.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Enums;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    internal class EnumCaptionIsStringDataTypeRule : IValidationRule
    {
        private readonly ISupportedEnumDataTypeHelper _dataTypeHelper;
	    private readonly IPipeline _pipeline;

	    public EnumCaptionIsStringDataTypeRule(ISupportedEnumDataTypeHelper dataTypeHelper, IValidationContext validationContext, IPipeline pipeline)
        {
            _dataTypeHelper = dataTypeHelper;
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.EnumCaptionIsStringDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
			get
			{
				// Arguments are the caption column name, or an empty string when none is
				// configured, followed by the pipeline's display name.
				return new StringFormatArguments(_pipeline.PicklistConfiguration.CaptionColumn?.Name ?? string.Empty, _pipeline.Name.Display.Value);
			}
        }

		public bool? Validate()
        {
            // A pipeline without picklists has no caption to check, so it passes.
            if (!_pipeline.PicklistConfiguration.Enabled)
                return true;

            return IsStringEnumCaption();
        }

		private bool? IsStringEnumCaption()
		{
			IPipelineTableSchema schema = _pipeline.Schema;
			ILocalColumnReference captionColumn = _pipeline.PicklistConfiguration.CaptionColumn;
			// Falls back to the primary key column; if there is no primary key reference either,
			// this column is null.
			IColumn columnToEvaluate = captionColumn != null ? captionColumn.Resolve(schema) : _pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(schema);
			// The result is nullable, so the rule can report null as well as true or false.
			return columnToEvaluate.SafeNullable(IsStringDataType);
		}

		private bool IsStringDataType(IColumn column)
		{
			// Only the string branch yields true; every other type goes to the fallback and yields
			// false.
			return _dataTypeHelper.MatchSupportedEnumCaptionTypes(column.DataType,
				stringDataType => true,
				() => false);
		}
	}
}
