/*
 * Error-level rule that, when picklists are enabled, checks that the primary key column's data
 * type is one the helper matches as an enum value type, either integer or string. The column
 * reference is resolved against the pipeline schema on each call, both for validation and for the
 * message arguments.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Enums;
using ObmeDor.Core.Relational;
using ObmeDor.SqlGraph.DataTypes;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.EnumPipeline
{
    internal class EnumValueIsSupportedDataTypeRule : IValidationRule
    {
        private readonly ISupportedEnumDataTypeHelper _dataTypeHelper;
        private readonly IPipeline _pipeline;

        public EnumValueIsSupportedDataTypeRule(ISupportedEnumDataTypeHelper dataTypeHelper, IValidationContext validationContext, IPipeline pipeline)
        {
            _dataTypeHelper = dataTypeHelper;
            _pipeline = pipeline;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.EnumValueIsSupportedDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments
        {
			get
			{
				// Uses the resolved primary key column's display name, or an empty string if there
				// is no reference or it does not resolve.
				return new StringFormatArguments(_pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(_pipeline.Schema)?.Name.Display ?? string.Empty, _pipeline.Name.Display.Value);
			}
        }

		public bool? Validate()
        {
            // Pipelines without picklists pass without their primary key being looked at.
            if (!_pipeline.PicklistConfiguration.Enabled)
                return true;

            return IsSupportedEnumValue();
        }

		private bool? IsSupportedEnumValue()
		{
			// A missing reference yields null through the null-conditional;
			// EnumPipelinePrimaryKeyRule reports that case as a warning. A reference that resolves
			// to null is passed on to SafeNullable.
			return _pipeline.Analytics.PrimaryKeyColumnReference?.Resolve(_pipeline.Schema).SafeNullable(IsSupportedDataType);
		}

		private bool IsSupportedDataType(IColumn column)
		{
			// Integer and string branches both yield true; any other type goes to the fallback and
			// yields false.
			return _dataTypeHelper.MatchSupportedEnumValueTypes(column.DataType,
				integerDataType => true,
				stringDataType => true,
				() => false);
		}
	}
}
