using System;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Analytics
{
    /// <summary>
    /// Fails when an enabled measure of an enabled measure group has an empty or blank name (as
    /// CountMeasureHasNameValidationRule does for the count measure).
    /// </summary>
    internal class MeasureNameNotEmptyValidationRule : IValidationRule
    {
        public MeasureNameNotEmptyValidationRule(IValidationContext validationContext)
        {
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.MeasureNameEmpty;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)ValidationContext.ColumnWithAnalytics.Name.Display);

        public bool? Validate()
        {
            if (!ValidationContext.Pipeline.Analytics.MeasureGroupEnabled || !ValidationContext.ColumnWithAnalytics.MeasureAnalytics.Enabled)
                return null;

            return ValidationContext.ColumnWithAnalytics.MeasureAnalytics.Name.IsNotEmptyOrWhiteSpace();
        }
    }
}
