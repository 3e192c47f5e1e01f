/*
 * Validation rule that fails a pipeline whose count measure is switched on but has a blank or
 * whitespace-only name in the default culture.
 */
namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    using ObmeDor.Core.DomainModel.Pipelines;
    using Pelvazo.Text;

    internal class CountMeasureHasNameValidationRule : IValidationRule
    {
        public System.Enum Code => ValidationCode.EmptyCountMeasureName;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments();
        
        public bool? Validate()
        {
            var analytics = this.ValidationContext.Pipeline.Analytics;

            // A disabled measure group or count measure returns true, not null, so this rule still
            // reports a pass in those cases.
            if (!analytics.MeasureGroupEnabled)
                return true;

            if (!analytics.CountMeasureEnabled)
                return true;
            
            return analytics.CountMeasureName.DefaultCultureValue.IsNotEmptyOrWhiteSpace();
        }

        public CountMeasureHasNameValidationRule(IValidationContext validationContext)
        {
            this.ValidationContext = validationContext;
        }
    }
}
