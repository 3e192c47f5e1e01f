/*
 * Checks that a time zone conversion's input column, resolved against the calculation schema, has
 * a date-time type. A shared DataType property feeds both Validate and Severity, and together they
 * grade the outcome. A date-time column passes, a date-only column fails as a warning, and any
 * other type fails as an error.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Calculation
{
    internal sealed class TimeZoneConversionInputColumnHasValidDataTypeValidationRule : IValidationRule
    {
        private readonly IHydratedTimeZoneConversionSettings _settings;
        private readonly IPipelineTableSchema _calculationSchema;

        public TimeZoneConversionInputColumnHasValidDataTypeValidationRule(IValidationContext validationContext, IHydratedTimeZoneConversionSettings settings, IPipelineTableSchema calculationSchema)
        {
            _settings = settings;
            _calculationSchema = calculationSchema;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.TimeZoneConversionInputColumnInvalidDataType;

        public IValidationContext ValidationContext { get; }

        /// <summary>
        /// Example: a DateDataType column makes Validate return false, and this getter returns
        /// Warning. A string column also fails but is graded Error. With no input column, Or(false)
        /// chooses Error.
        /// </summary>
        public Severity Severity
        {
            get
            {
                return (DataType.Select(c => c is DateDataType)).Or(false)
                    ? Severity.Warning
                    : Severity.Error;
            }
        }

        public IStringFormatArguments MessageArguments => new StringFormatArguments((string)_settings.Name.Display);

        public bool? Validate()
            => DataType.Select(c => c is DateTimeDataType)
                       .OrNullable();

        /// <summary>
        /// Recomputed on every access, so Severity and Validate each resolve the column again.
        /// </summary>
        private Maybe<DataType> DataType
            => _settings.InputColumn
                        .Maybe()
                        .Select(c => c.Resolve(_calculationSchema))
                        .Select(c => c.DataType);
    }
}
