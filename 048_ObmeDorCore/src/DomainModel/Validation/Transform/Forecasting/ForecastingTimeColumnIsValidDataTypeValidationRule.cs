/*
 * Checks that a forecasting step's input time column, resolved against the step's input schema,
 * has a type assignable to the time column of the forecasting service results table. Safe carries
 * the reference into Resolve, and SafeNullable passes the resolved column to the static
 * IsValidDataType. Both steps are meant to step around a missing value instead of dereferencing
 * it.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.Relational;
using Pelvazo.Utilities;
using static ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting.ForecastingSchemas.ServiceResultsTable;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Forecasting
{
    internal sealed class ForecastingTimeColumnIsValidDataTypeValidationRule : IValidationRule
    {
        private readonly ForecastingSettings _settings;
        private readonly IPipelineTableSchema _inputSchema;

        public ForecastingTimeColumnIsValidDataTypeValidationRule(IValidationContext validationContext, ForecastingSettings settings, IPipelineTableSchema inputSchema)
        {
            _settings = settings;
            _inputSchema = inputSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.ForecastingTimeColumnIsValidDataType;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Reads InputTimeColumn.Name directly, so building the message needs the time column to be
        /// set.
        /// </summary>
        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.InputTimeColumn.Name, ValidationContext.Step.Name);

        /// <summary>
        /// A null time column, or one that does not resolve, is not passed to IsValidDataType. The
        /// result then is what SafeNullable yields for null.
        /// </summary>
        public bool? Validate()
            => _settings.InputTimeColumn.Safe(reference => reference.Resolve(_inputSchema))
                                        .SafeNullable(IsValidDataType);

        /// <summary>
        /// Compares against the results table's declared time column type, so the check follows
        /// that schema rather than a type fixed here.
        /// </summary>
        private static bool IsValidDataType(IColumn column)
            => column.DataType.IsAssignableTo(ForecastingSchemas.ServiceResultsTable.TimeColumn.DataType);
    }
}
