/*
 * Reports an error for an unpivot step with no measure column settings. The message carries the
 * step name from the validation context.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotStepHasMeasureColumnsValidationRule : IValidationRule
    {
        private readonly UnpivotSettings _settings;

        public UnpivotStepHasMeasureColumnsValidationRule(IValidationContext validationContext, UnpivotSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.UnpivotHasMeasureColumns;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);
        /// <summary>
        /// Passes as soon as one measure column setting exists. With none, UnpivotRuleSet yields no
        /// measure column rules at all.
        /// </summary>
        public bool? Validate() => _settings.MeasureColumnSettings.Any();
    }
}
