/*
 * Reports an error when the column named in a calculation template setting cannot be found in the
 * pre-transform schema. Validate resolves the referenced column and tests the result for null.
 * MessageArguments supplies the referenced column's name for the message.
 */
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class CalculationColumnSettingExistsValidationRule : IValidationRule
    {
        private readonly CalculationTemplateColumnSetting _setting;
        private readonly IPipelineTableSchema _preTransformSchema;

        public CalculationColumnSettingExistsValidationRule(IValidationContext validationContext, CalculationTemplateColumnSetting setting, IPipelineTableSchema preTransformSchema)
        {
            _setting = setting;
            _preTransformSchema = preTransformSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ColumnCalculationTemplateSettingColumnDoNotExist;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Falls back to an empty string when the setting holds no column. The null-conditional
        /// also covers a reference whose Name is null.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((_setting.Value.Select(v => v.Name?.Value).Or(string.Empty)));

        /// <summary>
        /// A reference that resolves to null gives false. An empty setting leaves no column to
        /// resolve, so the outcome comes from OrNullable.
        /// </summary>
        public bool? Validate()
            => _setting
                    .Value
                    .Select(reference => reference.Resolve(_preTransformSchema) != null)
                    .OrNullable();
    }
}
