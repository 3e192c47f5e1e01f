/*
 * Checks that the column chosen in a calculation template setting has a date or date-time type,
 * once it is resolved against the schema that exists before the transform runs. The setting's
 * Maybe value is mapped to a resolved column and then to that column's data type, and Validate
 * tests the type. When the setting holds no column there is no type to test, and the result is
 * whatever OrNullable gives for an empty Maybe.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class CalculationColumnIsDateTypeValidationRule : IValidationRule
    {
        private readonly CalculationTemplateColumnSetting _setting;
        /// <summary>
        /// The column reference is resolved against this schema, taken before the transform, not
        /// against the transform's output.
        /// </summary>
        private readonly IPipelineTableSchema _preTransformSchema;

        public CalculationColumnIsDateTypeValidationRule(IValidationContext validationContext, CalculationTemplateColumnSetting setting, IPipelineTableSchema preTransformSchema)
        {
            _setting = setting;
            _preTransformSchema = preTransformSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ColumnCalculationTemplateSettingColumnShouldBeADateTime;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();

        /// <summary>
        /// Both DateTimeDataType and DateDataType pass. A date-only column returns true, and any
        /// other type returns false.
        /// </summary>
        public bool? Validate()
            => DataType.Select(c => c is DateTimeDataType || c is DateDataType)
                       .OrNullable();

        private Maybe<DataType> DataType
            => _setting
                    .Value
                    .Select(c => c.Resolve(_preTransformSchema))
                    .Select(x => x.DataType);
    }
}
