/*
 * Checks that the forecasting step's configured input time column resolves against the step's
 * input schema, and raises an error naming that column and the step when it does not.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal class ForecastingTimeColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _forecastingSettings;
        private readonly IPipelineTableSchema _inputSchema;

        public ForecastingTimeColumnIsResolvableValidationRule(IValidationContext validationContext,
            ForecastingSettings settings,
            IPipelineTableSchema inputSchema)
        {
            _forecastingSettings = settings;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingTimeColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// The ?. on InputTimeColumn keeps message building from dereferencing an unset column. The
        /// arguments are the column name first, then the step name.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments((string)(TypedString?)_forecastingSettings.InputTimeColumn?.Name,
                ValidationContext.Step.Name);

        public bool? Validate()
        {
            // The lambda yields true only when Resolve finds a column in _inputSchema.
            return _forecastingSettings.InputTimeColumn.SafeNullable(w => w.Resolve(_inputSchema) != null);
        }
    }
}
