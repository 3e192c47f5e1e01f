/*
 * Reports an error when a forecasting step's settings have no value column chosen, and names the
 * step in the message.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal sealed class ForecastingValueColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _settings;

        public ForecastingValueColumnIsSelectedValidationRule(IValidationContext validationContext, ForecastingSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingValueColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        /// <summary>
        /// Tests only for null. Resolving the column and checking its type are done by the two
        /// other forecasting value column rules.
        /// </summary>
        public bool? Validate()
            => _settings.ValueColumn != null;
    }
}
