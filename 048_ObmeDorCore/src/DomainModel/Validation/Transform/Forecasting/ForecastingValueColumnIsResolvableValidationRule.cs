/*
 * Reports an error when a forecasting step's value column cannot be found in the step's input
 * schema. Validate resolves the column reference and tests the result for null. The message names
 * both the column and the step.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using static ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSchemas.ServiceResultsTable;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal sealed class ForecastingValueColumnIsResolvableValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _settings;
        private readonly IPipelineTableSchema _inputSchema;

        public ForecastingValueColumnIsResolvableValidationRule(IValidationContext validationContext, ForecastingSettings settings, IPipelineTableSchema inputSchema)
        {
            _settings = settings;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingValueColumnIsResolvable;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Reads ValueColumn.Name directly, so building the message needs a value column to be set.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.ValueColumn.Name, ValidationContext.Step.Name);

        /// <summary>
        /// An unset value column does not reach Resolve, leaving the outcome to SafeNullable. That
        /// unset case is what ForecastingValueColumnIsSelectedValidationRule tests.
        /// </summary>
        public bool? Validate()
            => _settings.ValueColumn.SafeNullable(reference => reference.Resolve(_inputSchema) != null);
    }
}
