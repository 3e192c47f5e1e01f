/*
 * Reports an error when an unpivot column setting has no pivot key value. The message names the
 * column taken from the validation context.
 */
using System;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class UnpivotPivotKeyValueSetValidationRule : IValidationRule
    {
        private readonly UnpivotColumnSettings _settings;

        public UnpivotPivotKeyValueSetValidationRule(IValidationContext validationContext, UnpivotColumnSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.UnpivotPivotKeyValueSet;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Column.Name.Display);
        /// <summary>
        /// UnpivotMeasureColumnIncompleteValidationRule groups unpivot columns by this same
        /// PivotKeyValue.Value.
        /// </summary>
        public bool? Validate() => _settings.PivotKeyValue.Value.IsNotEmpty();
    }
}
