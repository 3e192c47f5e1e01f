/*
 * Checks that a forecasting step's value column, resolved against the input schema, has a type
 * assignable to the value column of the forecasting service results table. It works the same way
 * as the time column type check. The resolved column passes through SafeNullable to the static
 * IsValidDataType.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using static ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSchemas.ServiceResultsTable;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal sealed class ForecastingValueColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _settings;
        private readonly IPipelineTableSchema _inputSchema;

        public ForecastingValueColumnIsValidDataTypeValidationRule(IValidationContext validationContext, ForecastingSettings settings, IPipelineTableSchema inputSchema)
        {
            _settings = settings;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingValueColumnIsValidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Needs the value column to be set, since its Name is read without a null check.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.ValueColumn.Name, ValidationContext.Step.Name);

        /// <summary>
        /// Example: a column that resolves and whose type is assignable to the results table's
        /// value column type gives true. A resolvable column of another type gives false.
        /// </summary>
        public bool? Validate()
            => _settings.ValueColumn.Safe(reference => reference.Resolve(_inputSchema))
                                    .SafeNullable(IsValidDataType);

        /// <summary>
        /// The target type is read from the results table schema, not fixed in this rule.
        /// </summary>
        private static bool IsValidDataType(IColumn column)
            => column.DataType.IsAssignableTo(ForecastingSchemas.ServiceResultsTable.ValueColumn.DataType);
    }
}
