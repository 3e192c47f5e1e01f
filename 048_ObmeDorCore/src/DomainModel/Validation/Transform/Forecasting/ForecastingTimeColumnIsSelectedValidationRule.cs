/*
 * Reports an error when a forecasting step's settings have no input time column chosen. The
 * message names the step from the validation context.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal sealed class ForecastingTimeColumnIsSelectedValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _settings;

        public ForecastingTimeColumnIsSelectedValidationRule(IValidationContext validationContext, ForecastingSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingTimeColumnIsSelected;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Step.Name);

        /// <summary>
        /// Only a null check is done here. Whether the column resolves, or has a fitting type, is
        /// tested by the other forecasting time column rule.
        /// </summary>
        public bool? Validate()
            => _settings.InputTimeColumn != null;
    }
}
